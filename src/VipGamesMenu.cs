/*
 * Fills the four VIP game items from a VIPBoots SFS extension call and keeps the first reply in a
 * static cache for later calls. Each item gets its boot amount and an active flag. The menu button
 * stays disabled from enable until the data arrives.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using UnityEngine;
using UnityEngine.UI;

public class VipGamesMenu : MonoBehaviour
{
    public Button vipGamesButton;
    public VipGameItem[] vipGameItems;
	public static float minVipBoot = 0;
    void OnEnable()
    {
        vipGamesButton.interactable = false;
    }
	/// <summary>
	/// Static cache, so after the first successful reply GetBoots reuses it for every instance and
	/// calls no extension again.
	/// </summary>
	private static SFSObject bootsData;
    public void GetBoots()
    {
        vipGamesButton.interactable = false;
        if (bootsData == null)
        {
            SFSObject data = new SFSObject();
            SFS.CallExtension("VIPBoots", data, OnGetBoots, OnGetBootsFail);
        }
        else
        {
            OnGetBoots(bootsData, SFS.lastJoinedRoom);
        }
    }
    private void OnGetBoots(SFSObject _bootsData, Room room)
    {
        bootsData = _bootsData;

		// The first boot amount also becomes the shared minVipBoot value.
		vipGameItems[0].bootAmount = minVipBoot = bootsData.GetFloat("vipBoot1");
        // An item is active only when the server flag is set and its boot is strictly below the
        // balance. For example, a boot of 100 with a balance of 100 stays inactive.
        vipGameItems[0].active = bootsData.GetBool("vipBoot1Active") && vipGameItems[0].bootAmount < UserInfo.balance;
        vipGameItems[1].bootAmount = bootsData.GetFloat("vipBoot2");
        vipGameItems[1].active = bootsData.GetBool("vipBoot2Active") && vipGameItems[1].bootAmount < UserInfo.balance;
        vipGameItems[2].bootAmount = bootsData.GetFloat("vipBoot3");
        vipGameItems[2].active = bootsData.GetBool("vipBoot3Active") && vipGameItems[2].bootAmount < UserInfo.balance;
        vipGameItems[3].bootAmount = bootsData.GetFloat("vipBoot4");
        vipGameItems[3].active = bootsData.GetBool("vipBoot4Active") && vipGameItems[3].bootAmount < UserInfo.balance;
		
        vipGamesButton.interactable = true;
    }
    /// <summary>
    /// The button stays disabled after a failure; only a later GetBoots call that succeeds enables
    /// it.
    /// </summary>
    private void OnGetBootsFail(string error)
    {
        Toast.Show("Failed to load VIP games!");
    }
}
