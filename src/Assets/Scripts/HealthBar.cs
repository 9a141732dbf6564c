/*
 * Turns a health bar to face the main camera every frame and shrinks its inner fill bar to the
 * current health fraction, shifting the fill so it shrinks toward one side rather than about its
 * centre.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public int health = 100;
    private GameObject background;
    private GameObject health_bar;
    // Start is called before the first frame update
    void Start()
    {
        // Depends on the hierarchy order: the first child is the background, and that background's
        // first child is the fill bar.
        background      = transform.GetChild(0).gameObject;
        health_bar      = background.transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(Camera.main.transform);
        float percentage    = (float) health/ 100;
        // The fill's x offset follows health: 100 gives 0, 50 gives -2.5, and 0 gives -5.
        float Vx            = -5 - -5*percentage;
        health_bar.transform.localPosition
            = new Vector3(
                    Vx,
                    0.001f,
                    0f
              );
        health_bar.transform.localScale = new Vector3(
                    percentage,
                    1,
                    1
                );
    }
}
