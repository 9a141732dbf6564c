/*
 * Holds colour palettes and applies a cosmetic state to the character model. SetCosmetics finds
 * the eye and mouth meshes by child index and wraps them in an Expression, which passes each state
 * to its Eye or Mouth. It then hands colouring to the state object's SetColors. Eye turns states
 * 0, 1 and 2 into blend-shape weights.
 */
using UnityEngine;

public class PlayerCosmetics : MonoBehaviour
{
	private GlobalShit shitter;

	/// <summary>
	/// Player.Change reads the trail start and end colours from this array by index.
	/// </summary>
	[HideInInspector]
	public Color[] trail_colors = new Color[] {
		new Color32(255, 0, 255, 255),
		new Color32(255, 255, 255, 255),
		new Color32(000, 000, 000, 255),
		new Color32(255, 000, 000, 255),
		new Color32(000, 255, 000, 255),
		new Color32(000, 000, 255, 255),
		new Color32(255, 255, 000, 255),
		new Color32(000, 255, 255, 255),
	};
	
	// I hate hardcoding shit.
	public Color[] player_colors = new Color[] {
		new Color32(101, 101, 101, 255),
		new Color32( 46,  46,  46, 255),
		new Color32( 26,  26,  26, 255),
		new Color32(152, 110,  32, 255),
		new Color32(255, 177, 104, 255),
		new Color32(255, 171,  73, 255),
		new Color32(255, 	0, 255, 255),
		new Color32(255, 255, 255, 255),
		new Color32(000, 000, 000, 255),
		new Color32(255, 000, 000, 255),
		new Color32(000, 255, 000, 255),
		new Color32(000, 000, 255, 255),
		new Color32(255, 255, 000, 255),
		new Color32(000, 255, 255, 255),
	};

	private Expression expression;

	// Start is called before the first frame update
	void Start() {
		GameObject global_shitter = GameObject.FindGameObjectWithTag("GlobalShitter");
		shitter = global_shitter
			.GetComponent<GlobalShit>();
	}

	public void SetCosmetics(GameUtil.PlayerColorsAndStates info) {
		// Children 3, 5 and 7 must be the left eye, right eye and mouth, in that order.
		GameObject left_eye_obj		= this.transform.GetChild(3).gameObject;
		GameObject right_eye_obj	= this.transform.GetChild(5).gameObject;
		GameObject mouth_obj		= this.transform.GetChild(7).gameObject;
		SkinnedMeshRenderer left	= left_eye_obj.GetComponent<SkinnedMeshRenderer>();
		SkinnedMeshRenderer right	= right_eye_obj.GetComponent<SkinnedMeshRenderer>();
		SkinnedMeshRenderer mouth	= mouth_obj.GetComponent<SkinnedMeshRenderer>();

		// Each call builds a new Expression from the current renderers and replaces the previous
		// one.
		expression					= new Expression(left, right, mouth);
		expression.Set(
			info.left_eye_state,
			info.right_eye_state,
			info.mouth_state
		);
		info.SetColors(this.gameObject);
	}

	// Update is called once per frame
	void Update()
	{
		
	}
}

/// <summary>
/// A value type that holds references: Eye is a class, so copies of an Expression share the same
/// renderers.
/// </summary>
struct Expression {
	public Eye left;
	public Eye right;
	public Mouth mouth;
	public Expression(SkinnedMeshRenderer l, SkinnedMeshRenderer r, SkinnedMeshRenderer m) {
		left = new Eye(l);
		right = new Eye(r);
		mouth = new Mouth(m);
	}
	public void Set(int left_state, int right_state, int mouth_state) {
		left.Set(left_state);
		right.Set(right_state);
		mouth.Set(mouth_state);
	}
}

class Eye {
	SkinnedMeshRenderer renderer;
	public Eye(SkinnedMeshRenderer r) {
		renderer = r;
	}
	public void Set(int state) {
		// State 0 clears both shapes, 1 sets shape 0 fully on, and 2 sets shape 1 fully on. Any
		// other value leaves the weights as they were.
		switch(state) {
			case 0:
				renderer.SetBlendShapeWeight(0, 0);
				renderer.SetBlendShapeWeight(1, 0);
				break;
			case 1:
				renderer.SetBlendShapeWeight(0, 100);
				renderer.SetBlendShapeWeight(1, 0);
				break;
			case 2:
				renderer.SetBlendShapeWeight(0, 0);
				renderer.SetBlendShapeWeight(1, 100);
				break;
		}
	}
}
