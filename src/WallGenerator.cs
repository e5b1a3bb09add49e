/*
 * Builds four EdgeCollider2D walls along the edges of the main camera's view at startup. Each wall
 * is a child of this object and sits on its own "Wall ..." layer. The walls are sized once from
 * the screen in Awake.
 */
using UnityEngine;

public class WallGenerator : MonoBehaviour
{
    private GameObject leftEdgeCollider2D;  // Left Edge Collider
    private GameObject topEdgeCollider2D;  // Top Edge Collider
    private GameObject rightEdgeCollider2D;  // Right Edge Collider
    private GameObject bottomEdgeCollider2D;  // Bottom Edge Collider

    public void Awake()
    {
        leftEdgeCollider2D = new GameObject("Left Edge Collider 2D", typeof(EdgeCollider2D));
        topEdgeCollider2D = new GameObject("Top Edge Collider 2D", typeof(EdgeCollider2D));
        rightEdgeCollider2D = new GameObject("Right Edge Collider 2D", typeof(EdgeCollider2D));
        bottomEdgeCollider2D = new GameObject("Bottom Edge Collider 2D", typeof(EdgeCollider2D));

        leftEdgeCollider2D.transform.parent = transform;
        topEdgeCollider2D.transform.parent = transform;
        rightEdgeCollider2D.transform.parent = transform;
        bottomEdgeCollider2D.transform.parent = transform;

        leftEdgeCollider2D.layer = LayerMask.NameToLayer("Wall Left");
        topEdgeCollider2D.layer = LayerMask.NameToLayer("Wall Top");
        rightEdgeCollider2D.layer = LayerMask.NameToLayer("Wall Right");
        bottomEdgeCollider2D.layer = LayerMask.NameToLayer("Wall Bottom");

        Vector2 screenMin = Vector2.zero;
        Vector2 screenMax = new Vector2(Screen.width, Screen.height);

        // Screen corners (0,0) and (width,height) become the world-space bottom-left and top-right
        // corners of the view.
        Vector2 worldMin = Camera.main.ScreenToWorldPoint(screenMin);
        Vector2 worldMax = Camera.main.ScreenToWorldPoint(screenMax);

        // The top and bottom walls are centred at x = 0 and the side walls at y = 0, so the walls
        // frame the view only while the camera is centred on the world origin.
        leftEdgeCollider2D.transform.position = new Vector2(worldMin.x, 0.0f);
        topEdgeCollider2D.transform.position = new Vector2(0.0f, worldMax.y);
        rightEdgeCollider2D.transform.position = new Vector2(worldMax.x, 0.0f);
        bottomEdgeCollider2D.transform.position = new Vector2(0.0f, worldMin.y);

        // A default edge lies along x, so the side walls are turned 270° to stand upright.
        Quaternion quaternion = Quaternion.Euler(0, 0, 270);
        leftEdgeCollider2D.transform.rotation = quaternion;
        topEdgeCollider2D.transform.rotation = Quaternion.identity;
        rightEdgeCollider2D.transform.rotation = quaternion;
        bottomEdgeCollider2D.transform.rotation = Quaternion.identity;

        // Scaling x stretches the unit-length default edge to the size of the view; for example, a
        // view from (-2.8, -5) to (2.8, 5) gives 5.6 for the top and bottom walls and 10 for the
        // sides.
        Vector2 scaleX = new Vector2(worldMax.x - worldMin.x, 1.0f);
        Vector2 scaleY = new Vector2(worldMax.y - worldMin.y, 1.0f);

        leftEdgeCollider2D.transform.localScale = scaleY;
        topEdgeCollider2D.transform.localScale = scaleX;
        rightEdgeCollider2D.transform.localScale = scaleY;
        bottomEdgeCollider2D.transform.localScale = scaleX;
    }
}
