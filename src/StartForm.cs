/*
 * Shows the logo for ShowLogoTime seconds after activation, then switches to the login form.
 */
using UnityEngine;

public class StartForm : BaseForm
{
    private float mShowTime;

    public float ShowLogoTime = 2;

    public override void OnActive()
    {
        base.OnActive();

        mShowTime = ShowLogoTime;
    }

    // Use this for initialization
    void Start()
    {		       
    }

    // Update is called once per frame
    void Update()
    {
        if (mShowTime > 0)
        {
            mShowTime -= Time.deltaTime;
            // Switches only once, as the timer crosses zero. A ShowLogoTime of 0 or less never
            // switches.
            if (mShowTime <= 0)
            {
                GameManager.Instance.ActiveForm = FormName.LoginForm;
            }
        }
    }
}
