/*
 * Drives a 3D preview of the player character from UI buttons. It keeps a working copy of the
 * character's colors and expression states in `state`. Each public handler changes one field of
 * that copy and passes the whole copy to `PlayerCosmetics.SetCosmetics`. The Reset handlers copy
 * the matching field back from the saved values in `global_shit.player_cosmetics_info`. `Start`
 * gathers every reference the handlers use, so they must not run before it. The `Mouth` helper
 * turns a state number into weights for three blend shapes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one skinned mesh renderer and sets its blend shapes 0 to 2 to a fixed pattern for each
/// mouth state, using Unity's 0 to 100 weight range.
/// </summary>
class Mouth
{
    SkinnedMeshRenderer renderer;

    public Mouth(SkinnedMeshRenderer r)
    {
        renderer = r;
    }

    public void Set(int state)
    {
        // Each case writes all three shapes, so no weight from the previous state remains; for
        // example, state 2 puts shapes 0 and 1 at 100 and shape 2 at 0. A state outside 0 to 3
        // matches no case and leaves the weights unchanged.
        switch (state)
        {
            case 0:
                renderer.SetBlendShapeWeight(0, 0);
                renderer.SetBlendShapeWeight(1, 0);
                renderer.SetBlendShapeWeight(2, 0);
                break;
            case 1:
                renderer.SetBlendShapeWeight(0, 100);
                renderer.SetBlendShapeWeight(1, 0);
                renderer.SetBlendShapeWeight(2, 0);
                break;
            case 2:
                renderer.SetBlendShapeWeight(0, 100);
                renderer.SetBlendShapeWeight(1, 100);
                renderer.SetBlendShapeWeight(2, 0);
                break;
            case 3:
                renderer.SetBlendShapeWeight(0, 0);
                renderer.SetBlendShapeWeight(1, 0);
                renderer.SetBlendShapeWeight(2, 100);
                break;
        }
    }
}

public class UI_3D_Element : MonoBehaviour
{
    public GameObject left_eye_object;
    public GameObject right_eye_object;
    public GameObject mouth_object;

    [Space]
    SkinnedMeshRenderer left_eye, right_eye, mouth;

    GlobalShit global_shit;

    PlayerCosmetics cosmetics;

    /// <summary>
    /// Built fresh from this object in Start, so edits here change the preview only and leave the
    /// saved values in global_shit untouched.
    /// </summary>
    private GameUtil.PlayerColorsAndStates state;

    /// <summary>
    /// Looks up the three renderers, the GlobalShit component on the object tagged "GlobalShitter",
    /// and this object's PlayerCosmetics; if no object has that tag, the lookup returns null and
    /// the GetComponent call throws.
    /// </summary>
    void Start()
    {
        left_eye = left_eye_object.GetComponent<SkinnedMeshRenderer>();
        right_eye = right_eye_object.GetComponent<SkinnedMeshRenderer>();
        mouth = mouth_object.GetComponent<SkinnedMeshRenderer>();

        GameObject global_shit_object = GameObject.FindGameObjectWithTag("GlobalShitter");
        global_shit = global_shit_object.GetComponent<GlobalShit>();

        cosmetics = gameObject.GetComponent<PlayerCosmetics>();
        state = new GameUtil.PlayerColorsAndStates(gameObject);
    }

    void Update()
    {

    }

    /// <summary>
    /// The Clear methods only change the field and do not call SetCosmetics, so the model shows the
    /// change only after a later call pushes the state.
    /// </summary>
    void ClearLeftEye()
    {
        state.left_eye_state = 0;
    }

    void ClearRightEye()
    {
        state.right_eye_state = 0;
    }

    void ClearMouth()
    {
        state.mouth_state = 0;
    }

    /// <summary>
    /// Each Reset method copies one saved value back into the working copy and applies the whole
    /// state at once.
    /// </summary>
    void ResetLeftEye()
    {
        state.left_eye_state = global_shit.player_cosmetics_info.left_eye_state;
        cosmetics.SetCosmetics(state);
    }

    void ResetRightEye()
    {
        state.right_eye_state = global_shit.player_cosmetics_info.right_eye_state;
        cosmetics.SetCosmetics(state);
    }

    void ResetMouth()
    {
        state.mouth_state = global_shit.player_cosmetics_info.mouth_state;
        cosmetics.SetCosmetics(state);
    }

    /// <summary>
    /// SetCosmetics runs once inside each Reset call and once more here with all three states
    /// restored.
    /// </summary>
    public void ResetExpression()
    {

        ResetLeftEye();
        ResetRightEye();
        ResetMouth();
        cosmetics.SetCosmetics(state);
    }

    /// <summary>
    /// Eye states used by these setters: 0 normal, 1 line, 2 cross; the right eye uses the same
    /// numbers.
    /// </summary>
    public void NormalLeftEye()
    {
        state.left_eye_state = 0;
        cosmetics.SetCosmetics(state);
    }

    public void LineLeftEye()
    {
        state.left_eye_state = 1;
        cosmetics.SetCosmetics(state);

    }

    public void CrossLeftEye()
    {
        state.left_eye_state = 2;
        cosmetics.SetCosmetics(state);
    }

    public void NormalRightEye()
    {
        state.right_eye_state = 0;
        cosmetics.SetCosmetics(state);
    }

    public void LineRightEye()
    {
        state.right_eye_state = 1;
        cosmetics.SetCosmetics(state);
    }

    public void CrossRightEye()
    {
        state.right_eye_state = 2;
        cosmetics.SetCosmetics(state);
    }

    /// <summary>
    /// Mouth states used by these setters: 1 happy, 2 sad, 3 neutral, and 0 for SupriceMouth.
    /// </summary>
    public void HappyMouth()
    {
        state.mouth_state = 1;
        cosmetics.SetCosmetics(state);
    }

    public void SadMouth()
    {
        state.mouth_state = 2;
        cosmetics.SetCosmetics(state);
    }

    public void NeutralMouth()
    {
        state.mouth_state = 3;
        cosmetics.SetCosmetics(state);
    }

    public void SupriceMouth()
    {
        state.mouth_state = 0;
        cosmetics.SetCosmetics(state);
    }

    /// <summary>
    /// Reads item_id from the BuyAndChoose component on the clicked object and uses it as an index
    /// into player_colors; for example, item_id 3 sets the base color to player_colors[3]. The
    /// object must carry that component and the id must be in range. The other Set…Color handlers
    /// work the same way.
    /// </summary>
    public void SetBaseColor(GameObject obj) {
        BuyAndChoose button = obj.GetComponent<BuyAndChoose>();

        state.base_color = cosmetics.player_colors[button.item_id];

        cosmetics.SetCosmetics(state);
	}

    /// <summary>
    /// The obj parameter is unused; the color always comes from the saved cosmetics info, as in the
    /// other Reset…Color handlers.
    /// </summary>
    public void ResetBaseColor(GameObject obj)
    {
        GameUtil.PlayerColorsAndStates cosmetic_state = global_shit.player_cosmetics_info;

        state.base_color = cosmetic_state.base_color;

        cosmetics.SetCosmetics(state);
    }

    /// <summary>
    /// The boundary color is kept in the highlight field.
    /// </summary>
    public void SetBoundaryColor(GameObject obj)
    {
        BuyAndChoose button = obj.GetComponent<BuyAndChoose>();

        state.highlight = cosmetics.player_colors[button.item_id];

        cosmetics.SetCosmetics(state);
    }

    public void ResetBoundaryColor(GameObject obj)
    {
        GameUtil.PlayerColorsAndStates cosmetic_state = global_shit.player_cosmetics_info;

        state.highlight = cosmetic_state.highlight;

        cosmetics.SetCosmetics(state);
    }

    public void SetRodColor(GameObject obj)
    {
        BuyAndChoose button = obj.GetComponent<BuyAndChoose>();

        state.rod = cosmetics.player_colors[button.item_id];

        cosmetics.SetCosmetics(state);
    }

    public void ResetRodColor(GameObject obj)
    {
        GameUtil.PlayerColorsAndStates cosmetic_state = global_shit.player_cosmetics_info;

        state.rod = cosmetic_state.rod;

        cosmetics.SetCosmetics(state);
    }

    public void SetLeftEyeColor(GameObject obj)
    {
        BuyAndChoose button = obj.GetComponent<BuyAndChoose>();

        state.left_eye = cosmetics.player_colors[button.item_id];

        cosmetics.SetCosmetics(state);
    }

    public void ResetLeftEyeColor(GameObject obj)
    {
        GameUtil.PlayerColorsAndStates cosmetic_state = global_shit.player_cosmetics_info;

        state.left_eye = cosmetic_state.left_eye;

        cosmetics.SetCosmetics(state);
    }

    public void SetRightEyeColor(GameObject obj)
    {
        BuyAndChoose button = obj.GetComponent<BuyAndChoose>();

        state.right_eye = cosmetics.player_colors[button.item_id];

        cosmetics.SetCosmetics(state);
    }

    public void ResetRightEyeColor(GameObject obj)
    {
        GameUtil.PlayerColorsAndStates cosmetic_state = global_shit.player_cosmetics_info;

        state.right_eye = cosmetic_state.right_eye;

        cosmetics.SetCosmetics(state);
    }

    public void SetMouthColor(GameObject obj)
    {
        BuyAndChoose button = obj.GetComponent<BuyAndChoose>();

        state.mouth_color = cosmetics.player_colors[button.item_id];

        cosmetics.SetCosmetics(state);
    }

    public void ResetMouthColor(GameObject obj)
    {
        GameUtil.PlayerColorsAndStates cosmetic_state = global_shit.player_cosmetics_info;

        state.mouth_color = cosmetic_state.mouth_color;

        cosmetics.SetCosmetics(state);
    }

    public void SetBackdropColor(GameObject obj)
    {
        BuyAndChoose button = obj.GetComponent<BuyAndChoose>();

        state.backdrop = cosmetics.player_colors[button.item_id];

        cosmetics.SetCosmetics(state);
    }

    public void ResetBackdropColor(GameObject obj)
    {
        GameUtil.PlayerColorsAndStates cosmetic_state = global_shit.player_cosmetics_info;

        state.backdrop = cosmetic_state.backdrop;

        cosmetics.SetCosmetics(state);
    }

    /// <summary>
    /// Uses only v.x, as a yaw in degrees around the Y axis, and replaces the whole rotation; for
    /// example, v = (90, 40) turns the model to 90 degrees and ignores the 40.
    /// </summary>
    public void Rotate(Vector2 v)
    {
        transform.rotation = Quaternion.Euler(0, v.x, 0);
    }
}
