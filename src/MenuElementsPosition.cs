/*
 * Lines up main-menu props with the edges of the camera view so the layout fits any screen width.
 * Some props are pinned to viewport corners or to fractions of the view width, and three are
 * placed from the sub-menu background's right edge.
 */
using UnityEngine;

public class MenuElementsPosition : MonoBehaviour
{
    public SpriteRenderer mainMenuBackground;
    public SpriteRenderer subMenuScreenBackground;
    public GameObject rockOptions;
    public GameObject titleStone;
    public GameObject rockCreditsCenter;
    public GameObject rockTutorial;
    public GameObject shopHut;
    public GameObject optionsTree;
    public GameObject levelsRoadsign;

    private float _backgroundWidth;
    private float _cameraViewportWidth;
    private float _subMenuScreenRightEdgeX;
    private float _cameraBackgroundEdgeDistance;

	void Start ()
    {
        _backgroundWidth = mainMenuBackground.sprite.bounds.size.x;
        // Visible world width at the camera's bottom row, measured between the left and right
        // viewport edges.
        _cameraViewportWidth = Camera.main.ViewportToWorldPoint(new Vector3(1, 0)).x - Camera.main.ViewportToWorldPoint(new Vector3(0, 0)).x;
        _subMenuScreenRightEdgeX = subMenuScreenBackground.bounds.center.x + subMenuScreenBackground.bounds.extents.x;
        // Half of the extra width the background has over the view; a 20-unit background seen
        // through a 16-unit view gives 2.
        _cameraBackgroundEdgeDistance = (_backgroundWidth - _cameraViewportWidth) / 2;

        // Bottom-left viewport corner at distance 1 from the camera; the tutorial rock takes the
        // bottom-right corner the same way.
        rockOptions.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 1));

        // Placed 29 percent across the view with its y kept. The credits rock below uses 70
        // percent and copies the title stone's y.
        titleStone.transform.position = new Vector2(Camera.main.ViewportToWorldPoint(new Vector2(0.29f, 0)).x, titleStone.transform.position.y);

        rockCreditsCenter.transform.position = new Vector2(Camera.main.ViewportToWorldPoint(new Vector2(0.70f, 0)).x, titleStone.transform.position.y);

        rockTutorial.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 1));

        // With the example above, each of these three sits 2 units left of the sub-menu screen's
        // right edge. Each keeps its y, and the Vector2 sets its z to 0.
        shopHut.transform.position = new Vector2(_subMenuScreenRightEdgeX - _cameraBackgroundEdgeDistance, shopHut.transform.position.y);

        optionsTree.transform.position = new Vector2(_subMenuScreenRightEdgeX - _cameraBackgroundEdgeDistance, optionsTree.transform.position.y);

        levelsRoadsign.transform.position = new Vector2(_subMenuScreenRightEdgeX - _cameraBackgroundEdgeDistance, levelsRoadsign.transform.position.y);
    }
}
