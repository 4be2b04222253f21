/*
 * Places four wall objects just outside the edges of the camera's view, with the top wall below
 * the UI bar's height, and records the centre of the remaining area. LevelStart does this once;
 * SetWallsVisible moves the walls onto the edges using the values LevelStart stored, so LevelStart
 * must run first.
 */
using UnityEngine;

public class ScaleToFit : MonoBehaviour
{
	
	public Camera Camera;
	public GameObject LeftWall; 
	public GameObject RightWall; 
	public GameObject TopWall; 
	public GameObject BottomWall;
	public GameObject LEvelScene;
 	public GameObject UIBar;
            
	/// <summary>
	/// World positions of the screen's corners, set in LevelStart.
	/// </summary>
	private Vector3 _rightTopWordPos;
	private Vector3 _leftBottomWordPos;
 	private float _uiHeight;	
	private bool _wallsHasBeenSet;
	/// <summary>
	/// Static, so the centre is shared by all instances and holds the values from the last
	/// LevelStart that ran.
	/// </summary>
	private static float _xCenter;
    private static float _yCenter;

    public LevelSceneHelper levelSceneHelper;
    public GrassUtilLevel GrassUtil;
              	
	public void LevelStart () {
		// Later calls do nothing, so the first layout is kept even if the screen size changes.
		if(_wallsHasBeenSet) { 
			return;
		}  
		
		// Screen pixel (0,0) is the bottom-left corner and (width, height) the top-right.
		_leftBottomWordPos = Camera.ScreenToWorldPoint(Vector3.zero);
		_rightTopWordPos = Camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		var width = _rightTopWordPos.x - _leftBottomWordPos.x;
		var height = _rightTopWordPos.y - _leftBottomWordPos.y;	
		
		var uiBarRect = UIBar.transform as RectTransform;
		// The bar's rect height is subtracted directly from world y values below.
		_uiHeight =  uiBarRect.rect.height;
		
		// The left wall's sprite width is used as the thickness of all four walls. Each wall
		// shifts half of it outward, so its inner face lies on the edge; example: thickness 1 and
		// left edge -5 put the left wall's centre at -5.5.
		var offset = LeftWall.GetComponent<SpriteRenderer>().bounds.size.x;
		LeftWall.transform.position = new Vector3( _leftBottomWordPos.x - offset/2, _rightTopWordPos.y - height/2, transform.position.z);
		RightWall.transform.position =  new Vector3( _rightTopWordPos.x + offset/2, _rightTopWordPos.y - height/2, transform.position.z);
		// The top wall sits just above the line that lies one UI-bar height below the top of the
		// screen.
		TopWall.transform.position = new Vector3( _leftBottomWordPos.x + width/2, _rightTopWordPos.y - _uiHeight + offset/2, transform.position.z);
		BottomWall.transform.position = new Vector3( _leftBottomWordPos.x + width/2, _leftBottomWordPos.y - offset/2, transform.position.z);			
		
        // Example: top 5, bar height 1, bottom -5 give a y centre of (5 - 1 - 5) / 2 = -0.5.
        _yCenter = (_rightTopWordPos.y - _uiHeight + _leftBottomWordPos.y) / 2;
        _xCenter = ( _leftBottomWordPos.x + _rightTopWordPos.x ) / 2;
        _wallsHasBeenSet = true;
       
	}

    public void SetWallsVisible()
    {
        float width = _rightTopWordPos.x - _leftBottomWordPos.x;
        float height = _rightTopWordPos.y - _leftBottomWordPos.y;

        // Centres the walls exactly on the edges, so half of each wall now lies inside the view.
        LeftWall.transform.position = new Vector3(_leftBottomWordPos.x, _rightTopWordPos.y - height / 2, transform.position.z);
        RightWall.transform.position = new Vector3(_rightTopWordPos.x , _rightTopWordPos.y - height / 2, transform.position.z);
        TopWall.transform.position = new Vector3(_leftBottomWordPos.x + width / 2, _rightTopWordPos.y - _uiHeight, transform.position.z);
        BottomWall.transform.position = new Vector3(_leftBottomWordPos.x + width / 2, _leftBottomWordPos.y, transform.position.z);
    }

}
