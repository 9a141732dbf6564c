/*
 * Drives a spinning preview of the player's bullet trail. Start finds the TrailRenderer on the
 * first child and the PlayerCosmetics on the player's third child. The Set and Reset methods pick
 * entries from that palette, and Update copies the chosen colors onto the trail every frame while
 * rotating the object about its X axis.
 */
using UnityEngine;
using UnityEngine.UI;
using GameUtil;

public class UI_BulletTrail : MonoBehaviour
{
    public GlobalShit shitter;

    Color start_color, end_color, default_start_color, default_end_color;

    float rotation = 0;
    TrailRenderer trail_renderer;

    PlayerCosmetics cosmetics;

    void Start()
    {
        Transform clone_transform = transform.GetChild(0);

        trail_renderer = clone_transform.GetComponent<TrailRenderer>();
        start_color = trail_renderer.startColor;
        end_color = trail_renderer.endColor;

        default_start_color = trail_renderer.startColor;
        default_end_color = trail_renderer.endColor;

        // Child index 2 of the player is expected to carry PlayerCosmetics; the Reset methods
        // index its trail_colors with the indices saved in shitter.player_cosmetics_info.
        Transform player_transform = shitter.player.transform.GetChild(2);
        cosmetics = player_transform.GetComponent<PlayerCosmetics>();
    }

    public void ResetStartColor() {
        GameUtil.PlayerColorsAndStates cosmetic_state = shitter.player_cosmetics_info;
		start_color = cosmetics.trail_colors[cosmetic_state.trail_start_color];
    }
    public void ResetEndColor() {
        GameUtil.PlayerColorsAndStates cosmetic_state = shitter.player_cosmetics_info;
		end_color = cosmetics.trail_colors[cosmetic_state.trail_end_color];
    }
    public void ResetColor() {
        ResetStartColor();
        ResetEndColor();
    }

    /// <summary>
    /// Called with a shop button object; its BuyAndChoose item_id is used directly as an index into
    /// trail_colors.
    /// </summary>
    public void SetStartColor(GameObject obj) {
		trail_renderer.Clear(); // Clear trails so they stay visible and we don't need to wait for them to disappear
        BuyAndChoose button = obj.GetComponent<BuyAndChoose>();
		start_color = cosmetics.trail_colors[button.item_id];
	}
    public void SetEndColor(GameObject obj) {
		trail_renderer.Clear(); // Clear trails so they stay visible and we don't need to wait for them to disappear
        BuyAndChoose button = obj.GetComponent<BuyAndChoose>();
		end_color = cosmetics.trail_colors[button.item_id];
	}

    void Update()
    {
		trail_renderer.startColor = start_color;
		trail_renderer.endColor = end_color;

        transform.localRotation = Quaternion.Euler(rotation, 0, 0);

        // Rotation advances one degree per frame; when it reaches 360 that angle is applied, then
        // the value wraps to 0 and is incremented to 1.
        if (rotation >= 360){
            rotation = 0;
        }

        rotation++;
    }
}
