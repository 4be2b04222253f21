using UnityEngine;

/// <summary>
/// Places the walls of the lemonade and slices levels around the camera's view: the top wall just
/// inside the top edge, the others just outside their edges.
/// </summary>
public class SecondLevelWallsController : MonoBehaviour
{
	public Camera Camera;
	public GameObject LeftWall;
	public GameObject RightWall;
	public GameObject TopWall;
	public GameObject BottomWall;

	private Vector3 _rightTopWordPos;
	private Vector3 _leftBottomWordPos;
	private float _offset;

	/// <summary>
	/// Runs every round, so a bottom wall shown by the slices level is hidden again for the lemonade
	/// level.
	/// </summary>
	public void LevelStart()
	{
		_leftBottomWordPos = Camera.ScreenToWorldPoint(Vector3.zero);
		_rightTopWordPos = Camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		var width = _rightTopWordPos.x - _leftBottomWordPos.x;
		var height = _rightTopWordPos.y - _leftBottomWordPos.y;

		// Wall thickness comes from the left wall's sprite; half of it is the offset from an edge.
		_offset = LeftWall.GetComponent<SpriteRenderer>().bounds.size.x;
		LeftWall.transform.position = new Vector3(_leftBottomWordPos.x - _offset / 2, _rightTopWordPos.y - height / 2, transform.position.z);
		RightWall.transform.position = new Vector3(_rightTopWordPos.x + _offset / 2, _rightTopWordPos.y - height / 2, transform.position.z);
		TopWall.transform.position = new Vector3(_leftBottomWordPos.x + width / 2, _rightTopWordPos.y - _offset / 2, transform.position.z);
		BottomWall.transform.position = new Vector3(_leftBottomWordPos.x + width / 2, _leftBottomWordPos.y - _offset / 2, transform.position.z);
	}

	/// <summary>
	/// Moves the bottom wall just inside the bottom edge; call LevelStart first.
	/// </summary>
	public void ShowBottomWall()
	{
		BottomWall.transform.position = new Vector3(BottomWall.transform.position.x, _leftBottomWordPos.y + _offset / 2, transform.position.z);
	}
}
