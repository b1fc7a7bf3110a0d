/*
 * Search panel for LienMinh: a find request is sent for the typed name unless it equals the last
 * name sent, and the back button hands control to the form's Reset.
 */
using UnityEngine;

public class LienMinhGiaNhapGroup : MonoBehaviour
{
    public LienMinhForm lienMinhForm;
    public UIInput input;

    string searchName;

    // Use this for initialization
    void Start()
    {
    
    }

    void OnEnable()
    {
        // Clearing on each enable lets the same name be searched again after the panel was hidden.
        searchName = null;
    }

    void FindLienMinh(string name)
    {
        if (searchName == name)
        {
            return;
        }

        searchName = name;
        HTTP.Instance.FindLienMinh(HTTP.Instance.WaitForFindLienMinh, searchName);
    }

    public void OnFindButtonClick()
    {
        FindLienMinh(input.text);
    }

    public void OnBackButtonClick()
    {
        lienMinhForm.Reset();
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
