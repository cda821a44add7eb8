/*
 * Mirrors an object horizontally by negating its x scale whenever its x position moves against its
 * current facing. It polls every 0.01 seconds after a 0.1 second delay.
 */
using UnityEngine;

public class FigureFlipper : MonoBehaviour
{
    private float cachedX;
    private bool facingRight;

    void Start()
    {
        InvokeRepeating("CheckOrientation", 0.1f, 0.01f);
    }

    void CheckOrientation()
    {
        if (cachedX > transform.position.x && !facingRight)
        {
            Flip();
        }
        else if (cachedX < transform.position.x && facingRight)
        {
            Flip();
        }
        cachedX = transform.position.x;
    }

    void Flip()
    {
        facingRight = !facingRight;

        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }
}
