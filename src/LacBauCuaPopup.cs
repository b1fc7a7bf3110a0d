/*
 * Plays a particle animation in its own popup, and callers can read its length with
 * GetAnimDuration. Create replaces any open copy, places it at local z 50 under the popup root and
 * starts the effect.
 */
using UnityEngine;

public class LacBauCuaPopup : MonoBehaviour
{
    public static LacBauCuaPopup instance = null;
    public GameObject m_animBC;

    public static void Release()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
            instance = null;
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }
	
    public static void Create()
    {
        Release();

        instance = ((GameObject)(GameObject.Instantiate(Resources.Load("Prefab/GUI/Popup/LacBauCuaPopup")))).GetComponent<LacBauCuaPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        instance.transform.localPosition = new Vector3(0.0f, 0.0f, 50.0f);

        instance.CreateUI();
    }

    public void CreateUI()
    {
        m_animBC.SetActive(true);
		// Simulating to time zero with restart set rewinds the system and its children, so each
		// Create plays from the start.
		m_animBC.GetComponent<ParticleSystem>().Simulate(0.0f, true, true);
		m_animBC.GetComponent<ParticleSystem>().Play();
    }
    public float GetAnimDuration()
    {
		return m_animBC.GetComponent<ParticleSystem>().duration;
    }
}
