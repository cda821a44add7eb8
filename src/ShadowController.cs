using UnityEngine;

/// <summary>
/// Shown only while the figure is traveling, and scaled by its distance from the figure.
/// </summary>
public class ShadowController : MonoBehaviour
{
    public float distance;
    public float scaleFactor = 0.2f; // we constrain between 0.12f and 0.5f post initial calc
    public float scalePow = 1f;
    private GameObject figure;
    private FigureController figureController;

    private Renderer renderer;

    // Start is called before the first frame update
    void Start()
    {
        figure = GameObject.FindGameObjectWithTag("figure");
        figureController = figure.GetComponent<FigureController>();
        renderer = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (figureController.state == FigureController.State.Traveling)
        {
            renderer.enabled = true;
        }
        else
        {
            renderer.enabled = false;
        }

        distance = Vector3.Distance(figure.transform.position, transform.position);

        // Example: distance 1 with the defaults gives 0.2; results are clamped to 0.12..0.5.
        float scaleValue = Mathf.Pow(distance, scalePow) * scaleFactor;
        scaleValue = Mathf.Clamp(scaleValue, .12f, 0.5f); 
        transform.localScale = new Vector3(scaleValue, scaleValue, 1);

        Debug.DrawLine(transform.position, figure.transform.position, Color.green);
    }
}
