/*
 * A one-time "what's new" panel. It hides itself at Start if this update's key is already set or
 * no user name is stored, and in that case it also sets GiveCoins to 1. Otherwise it closes on the
 * second mouse release, marks this update as seen and may grant coins.
 */
using UnityEngine;

public class WhatsNew : MonoBehaviour {
    public float update;
    private int clicks;
    public bool giveCoins;
    public GameObject coinBox;
    public VehicleEditor editor;
    void Start()
    {
        // The key joins "Update" with the float, so an update of 1.5 reads "Update1.5".
        if (PlayerPrefs.GetInt("Update" + update) == 1 || PlayerPrefs.GetString("UserName") == string.Empty || PlayerPrefs.GetString("UserName") == null)
        {
            gameObject.SetActive(false);
            PlayerPrefs.SetInt("GiveCoins", 1);
        }
    }
	void Update () {
        if (Input.GetMouseButtonUp(0))
        {
            clicks++;
        }
        if (clicks > 1)
        {
            PlayerPrefs.SetInt("Update" + update, 1);
            // GiveCoins works as a one-time flag, so the 40000 coin grant happens at most once.
            if (giveCoins && PlayerPrefs.GetInt("GiveCoins") != 1)
            {
                PlayerPrefs.SetInt("GiveCoins", 1);
                coinBox.SetActive(true);
                PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 40000);
                editor.UpdateMoney();
            }
            gameObject.SetActive(false);
        }
	}
}
