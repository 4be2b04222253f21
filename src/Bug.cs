/*
 * Runs a flying enemy that crosses the screen, lands on a free circle and carries it off unless it
 * is clicked down first. OnLevelStart places it just off a random side and schedules StartFly,
 * which flies a random path to the opposite side. OnTriggerEnter2D seats it on a circle, and the
 * seat tween's callback schedules FlyAway, whose completion reports the circle lost. Update drags
 * the cached circle along with the bug on every frame it moves. Clicks drain five lives, and at
 * zero onDefited frees the circle and sends the bug away at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bug : MonoBehaviour
{
    /// <summary>
    /// Waypoints for iTween, rebuilt by GenerateRandomPath before each flight.
    /// </summary>
    protected Vector3[] path ;
    protected Vector3 rootPosition;
    /// <summary>
    /// Number of random middle waypoints; with 1 the path has three points.
    /// </summary>
    protected int pointCount = 1;
    protected float pathLength = 1;
    /// <summary>
    /// Half-range of the random vertical offset of middle waypoints from the screen centre, in
    /// world units.
    /// </summary>
    protected float pointDeviation = 10;
    private Vector3 _rightTopWordPos;
    private Vector3 _leftBottomWordPos;
    private Vector3 _centerPos;
    public Camera LevelCamera;
    /// <summary>
    /// Position seen in the previous Update, used to detect motion and to orient the sprite.
    /// </summary>
    private Vector3 prev;
    private int LIFES_TOTAL = 5;
    private bool _isOnCircle;
    private GameObject _cachedCircle;
    private int _lifesCount;
    private bool _isDefeated;
    public Collider2D SeatingCircleCollider;
    private float _startXposition;
    private float _endXposition;
    public GameObject BugSprite;
    public Image LifeProgressBar;


    void Start()
    {
        LevelCamera = GameObject.Find("LevelTk2dCamera").GetComponent<Camera>();
        prev = transform.position;
        _lifesCount = LIFES_TOTAL;
        OnLevelStart();
        LifeProgressBar.enabled = false;

    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Trigger colliders are ignored, so only a circle's solid collider seats the bug; a seated
        // or defeated bug takes no new circle.
        if (_isOnCircle || col.isTrigger || _isDefeated) {
            return;
        }
        CircleScript circleScript = col.gameObject.GetComponent<CircleScript>();
        CircleMoveScript circleMoveScript = col.gameObject.GetComponent<CircleMoveScript>();
        if (circleScript && circleMoveScript && (!circleScript.IsTied))
        {
            _cachedCircle = col.gameObject;
            circleScript.ResetSize();
            _isOnCircle = true;
            if (circleMoveScript)
            {
                circleMoveScript.Pause = true;
            }
            // Stops the crossing tween from StartFly so it does not fight the 0.2 second move onto
            // the circle.
            iTween.Stop(gameObject);
            // Disabling the circle's colliders keeps it from colliding while it is carried.
            foreach (CircleCollider2D circleCollider in _cachedCircle.GetComponents<CircleCollider2D>())
            {
                circleCollider.enabled = false;
            }
            iTween.MoveTo(gameObject, iTween.Hash(
                "x", _cachedCircle.transform.position.x,
                "y", _cachedCircle.transform.position.y,
                "time", 0.2f,
                "oncomplete", "OnMooveToCircleAnimtaionCompleted",
                "onCompleteTarget", gameObject
                ));
            return;
        }
    }

    void OnMooveToCircleAnimtaionCompleted()
    {
		// The seat lasts 3 seconds before FlyAway, unless onDefited cancels it.
		Invoke("FlyAway", 3);
		SeatingCircleCollider.enabled = true;
		BugSprite.GetComponent<Animator>().SetTrigger("fuckingSeat");
	}

	void FlyAway()
	{
        SeatingCircleCollider.enabled = false;
		GenerateRandomPath();
        BugSprite.GetComponent<Animator>().SetTrigger("fly");
		iTween.MoveTo(gameObject, iTween.Hash(
					"path", path,
					"time", 3,
					"easetype", iTween.EaseType.easeInOutCubic,
					"oncomplete", "OnMovedAway",
					"onCompleteTarget", gameObject
				));
	}

    private void OnMovedAway()
    {
        // Null when onDefited released the circle first, so a defeated bug's exit reports no loss.
        if (_cachedCircle) {
            _cachedCircle.GetComponent<CircleScript>().OnCirleLost(null);
        }
    }

    void Update()
    {
        // Skips frames without movement so the sprite keeps its last heading instead of taking a
        // zero vector.
        if (prev == transform.position)
        {
            return;
        }
        BugSprite.transform.up = transform.position - prev;
        prev = transform.position;
        if (_cachedCircle)
        {
            // Keeps the seated circle under the bug, so FlyAway carries it off screen.
            _cachedCircle.transform.position = transform.position;
        }
    }

    public void OnLevelStart() {
        SeatingCircleCollider.enabled = false;
        _isOnCircle = false;
        // Screen corners in world space; the bug starts and ends 5 units beyond them horizontally.
        _rightTopWordPos = LevelCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        _leftBottomWordPos = LevelCamera.ScreenToWorldPoint(Vector3.zero);
        float height = _rightTopWordPos.y - _leftBottomWordPos.y;
        _cachedCircle = null;
        _centerPos = LevelCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f));
        // Random.Range on ints excludes the upper bound, so this is a 50/50 choice of start side.
        if (Random.Range(0,2) == 0) {
            _startXposition = _rightTopWordPos.x + 5;
            _endXposition = _leftBottomWordPos.x - 5;
        }
        else {
            _startXposition = _leftBottomWordPos.x - 5;
            _endXposition = _rightTopWordPos.x + 5;
        }
        // Start height is the centre y plus up to a third of the screen height either way; z is
        // -3.
        transform.position = new Vector3(_startXposition, _centerPos.y + Random.Range(-height / 3, height / 3), -3);
        // The integer Range gives a whole-second delay of 3 to 9 seconds.
        Invoke("StartFly", Random.Range(3,10));
    }

    void StartFly() {
		GenerateRandomPath();
		iTween.MoveTo(gameObject, iTween.Hash(
					"path", path,
					"time", 5,
					"easetype", iTween.EaseType.easeInOutCubic
                ));
    }

    protected void GenerateRandomPath()
    {
        rootPosition = transform.position;
        path = new Vector3[pointCount + 2];
        path[0] = rootPosition;
        // The end keeps the current y and lies at _endXposition, so each flight exits on the side
        // opposite the start.
        path[pointCount + 1] = new Vector3(_endXposition, transform.position.y, -3);
        // Example with pointCount 1 and centre y 0: path is [current, (centre x, between -10 and
        // 10, current z), (end x, current y, -3)].
        for (int i = 1; i < pointCount+ 1; ++i)
        {
            float ypoint = _centerPos.y + Random.Range(-pointDeviation,pointDeviation);
            path[i] = new Vector3(_centerPos.x, ypoint, transform.position.z);
        }
    }

    private void onDefited() {
        if (_cachedCircle) {
            foreach (CircleCollider2D circleCollider in _cachedCircle.GetComponents<CircleCollider2D>())
            {
                circleCollider.enabled = true;
            }
            if (_cachedCircle.GetComponent<CircleMoveScript>()) {
                _cachedCircle.GetComponent<CircleMoveScript>().Pause = false;
            }
            _cachedCircle = null;
        }
        // Setting _isDefeated blocks later seating in OnTriggerEnter2D.
        _isDefeated = true;
        // A seated bug skips the remaining wait and leaves now; _cachedCircle is already null, so
        // it leaves without the circle.
        if (_isOnCircle) {
            CancelInvoke("FlyAway");
            FlyAway();
        }
        
    }

	protected virtual void OnMouseDown()
	{
        _lifesCount--;
        BugSprite.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        LifeProgressBar.enabled = true;
        // Fill is lives over total: after two clicks, 3 / 5 = 0.6.
        LifeProgressBar.fillAmount = _lifesCount / (float)LIFES_TOTAL;
        // The exact-zero test runs onDefited once; later clicks keep lowering the count.
        if (_lifesCount == 0) {
            onDefited();
        }
    }

    protected virtual void OnMouseUp()
    {
        // Restores full opacity after the half-alpha press tint.
        BugSprite.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }
}
