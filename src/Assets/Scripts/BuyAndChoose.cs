using UnityEngine;

public class BuyAndChoose : MonoBehaviour {

	public int item_id = 0;
	public int price = 10;
	// As GlobalShit names it: LeftEye, Mouth, StartColor, BaseColor, BackdropColor...
	public string cosmetic = "BaseColor";
	public bool owned = false;

	// Called by the button.
	public void Click() {
		GameObject global_shitter = GameObject.FindGameObjectWithTag("GlobalShitter");
		GlobalShit shitter = global_shitter
			.GetComponent<GlobalShit>();
		if(owned) {
			typeof(GlobalShit).GetMethod("Choose" + cosmetic)
				.Invoke(shitter, new object[] { item_id });
		} else {
			// A new try clears the last one's failure.
			shitter.ClosePopup();
			typeof(GlobalShit).GetMethod("Buy" + cosmetic)
				.Invoke(shitter, new object[] { item_id, price });
			if(shitter.purchase_failed) {
				return;
			}
			owned = true;
		}
		shitter.player.GetComponent<Player>().Change();
	}
}
