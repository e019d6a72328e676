/*
 * Runs a step-by-step tutorial where teachList and colTagList act as parallel queues, with index 0
 * as the current step. nextTarget reads the head of both lists and sets up one of several step
 * types: a bobbing world arrow, a UI arrow, a zoom animation, a camera-rotation swipe prompt or a
 * swipe prompt. A step ends in one of three ways: Update sees the camera size, pivot yaw or touch
 * swipe reach its goal; uiCheck finds a clicked UI element named by the tag; or OnTriggerEnter
 * gets a matching collider tag. Each ending removes the head of both lists and calls nextTarget
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class teaching : MonoBehaviour {

    public GameObject point;
    public GameObject uiPoint;
    public GameObject pointArrow;
    public GameObject uiPointArrow;
    /// <summary>
    /// The y position where the bob starts; moveArrow moves the arrow between this and arrowInitY +
    /// moveRange.
    /// </summary>
    private float arrowInitY;
    private GameObject moveObject;
    /// <summary>
    /// Set only while the current step points at a UI element, so that Update raycasts mouse
    /// clicks.
    /// </summary>
    private bool uiTeach = false;
    /// <summary>
    /// True during zoom and rotate steps; it also keeps the nextSprGrid coroutine looping.
    /// </summary>
    private bool isEvent = false;

    public Camera teachCam;
    public GameObject pivot;
    private float camSize;
    /// <summary>
    /// For zoom steps, the whole-number orthographic size to reach; for rotate steps, the goal yaw
    /// in degrees from 0 to 360.
    /// </summary>
    private float targetValue;

    private Vector3 targetRotate;

    public Vector3 arrowHeight = new Vector3 (0f,1.5f,0f);
    private float moveRange = 1f;
    public float worldMoveRange = 1f;
    public float uiMoveRange = 20f;
    private string arrowDir = "up";
    private Vector2 touchPos;

    public Image eventImg;
    private Sprite[] eventSpr;
    public Sprite[] zoomInSpr;
    public Sprite[] zoomOutSpr;

    private GameObject swipeObj;

    public List<GameObject> teachList = new List<GameObject> ();
    public List<string> colTagList = new List<string> ();
    /// <summary>
    /// Holds "zoom", "rotateY+", "rotateY-", "rotate" or "null"; Update uses it to choose which
    /// completion test to run.
    /// </summary>
    private string teachEvent = "null";
    private float rotateRange = 150f;
    public float zoomDist = 2f;
    private float animDelay = 2f;

    void Awake () {
        // Sets up the first step before any frame runs.
        nextTarget ();
    }

    void Update () {
            
        if (pointArrow.activeInHierarchy || uiPointArrow.activeInHierarchy) {
            moveArrow ();
        }

        if (uiTeach && Input.GetMouseButtonDown (0)) {
                uiCheck();
        }

        if (isEvent) {
            // The cast truncates the size. With size 5 and zoomDist 2 the target is 3, so any size
            // from 3 up to just under 4 ends the step.
            if (teachEvent == "zoom" && (int)teachCam.orthographicSize == targetValue) {
                    teachEvent = "null";
                    isEvent = false;
                    eventImg.enabled = false;
                    teachList.RemoveAt(0);
                    colTagList.RemoveAt(0);
                    nextTarget();
            }

            if (teachEvent == "rotateY-") {
				float currPosition = pivot.transform.eulerAngles.y;

                if (targetValue < 0f) {
                    targetValue += 360f;
                }                

				// Passes when the yaw is anywhere from rotateRange degrees below the target up to it,
				// wrapping under 0: with target 60 and range 150, a yaw of 270 or more also passes.
				float min= targetValue - rotateRange;
				if (min < 0f) {
                    min += 360f;
                }

				if (( currPosition <= targetValue && currPosition >= targetValue - rotateRange) || (targetValue - rotateRange < 0f && currPosition >= min)) {							
					teachEvent = "null";
					isEvent = false;
					swipeObj.SetActive (false);
					teachList.RemoveAt(0);
					colTagList.RemoveAt(0);
					nextTarget();
				}
            } else if (teachEvent == "rotateY+") {
				// Passes when the yaw is between the target and rotateRange above it, wrapping
				// past 360. With target 300 and range 150, yaws 300–360 or 0–90 pass.
				float currPosition = pivot.transform.localEulerAngles.y;

				if ((currPosition >= targetValue && currPosition <= targetValue + rotateRange) || targetValue + rotateRange > 360f && currPosition <= (targetValue + rotateRange) % 360f) {							
					teachEvent = "null";
					isEvent = false;
					swipeObj.SetActive (false);
					teachList.RemoveAt(0);
					colTagList.RemoveAt(0);
					nextTarget();
			}
            } else if (teachEvent == "rotate") {
                // A rotate step ends on a single-touch swipe whose horizontal distance from Began
                // to Ended is more than 20 pixels.
                if (Input.touchCount > 0) {

                    Touch touch = Input.GetTouch (0);
			        switch (touch.phase) {
                    case TouchPhase.Began:
                        touchPos = touch.position;
                        Debug.Log(touchPos);
                        break;
                    case TouchPhase.Moved:
                        break;
                    case TouchPhase.Ended:
                        float dist = Mathf.Abs(touchPos.x - Input.GetTouch(0).position.x);
                        Debug.Log(touchPos+"-"+Input.GetTouch(0).position.x);

                        if (dist > 20f){
                            teachEvent = "null";
                            isEvent = false;
                            swipeObj.SetActive (false);
                            teachList.RemoveAt(0);
                            colTagList.RemoveAt(0);
                            nextTarget();
                        }                       

                        break;
                    }
                }
            
            }
        }
    }

    
    //ARROW ANIMATION
    void moveArrow () {

        // moveObject and moveRange come from nextTarget. The arrow moves up at moveRange units per
        // second until its world y is moveRange above arrowInitY, then moves back down to
        // arrowInitY.
        Transform moveObj = moveObject.transform;

        if (arrowDir == "up") {
            moveObj.Translate (Vector3.up * Time.deltaTime * moveRange);

            if (moveObj.position.y - arrowInitY >= moveRange) {
                arrowDir = "down";
            }

        } else if (arrowDir == "down") {
            moveObj.Translate (Vector3.down * Time.deltaTime * moveRange);
            if (moveObj.position.y - arrowInitY <= 0f) {
                arrowDir = "up";
            }
        }
    }

    //UI CHECK
    void uiCheck(){
        //Set up the new Pointer Event
        PointerEventData pointerData = new PointerEventData(EventSystem.current);
        // Uses the mouse position; on mobile, Unity also reports a touch here.
        pointerData.position = Input.mousePosition;

        //Raycast using the Graphics Raycaster and mouse click position
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerData, results);

        foreach(RaycastResult result in results){
            // The match is on the GameObject name, not its tag. Any hit among the results counts,
            // not only the topmost one.
            if(result.gameObject.name == colTagList[0]){
                
                    teachList.RemoveAt(0);
                    colTagList.RemoveAt(0);
                // Cleared before nextTarget runs so that a following UI step can set it again.
                uiTeach = false;   
                    nextTarget();
                break;
            }
        }
    }

    //NEXT TASK
    void nextTarget(){
        // When either list is empty nothing changes, so the last prompt shown stays in place.
        if(colTagList.Count>0 && teachList.Count>0){
            //eventImg enable
            if (teachList[0].name=="eventImg"){
                initEventTeach();
                eventImg.enabled = true;
                string eventTag = colTagList[0];
               
                if(eventTag=="zoomIn"){
                        camSize=teachCam.orthographicSize;
                       // For example, size 5.6 with zoomDist 2 gives (int)3.6, which is 3.
                       targetValue = (int)(camSize-zoomDist);
                    eventSpr = zoomInSpr;
                    
                        teachEvent="zoom";
                    
                }else if(eventTag=="zoomOut"){
                    camSize=teachCam.orthographicSize;
                       targetValue =(int)(camSize+zoomDist);
                    eventSpr = zoomOutSpr;
                   
                        teachEvent="zoom";
                }

                // Cycles the chosen sprites on eventImg for as long as isEvent stays true.
                StartCoroutine(nextSprGrid());


            }else if(colTagList[0]=="rotateY+"){				
				rotateCam (30);
				teachEvent="rotateY+";
            } else  if(colTagList[0]=="rotateY-"){								
				rotateCam (-30);
				teachEvent="rotateY-";
            }
            //object to touch
            else if(colTagList[0]=="rotate"){
                initEventTeach();
                swipeObj = teachList[0];
                swipeObj.SetActive(true);
                teachEvent="rotate";
            }
            //if the next target not a ui element use world space pointer/arrow
            else if (!(teachList [0].GetComponent<CanvasRenderer> ())) {
                pointArrow.SetActive(true);
                pointArrow.GetComponent<SpriteRenderer>().enabled = true;
                point.transform.position = teachList[0].transform.position + arrowHeight;
                arrowInitY = point.transform.position.y;

                moveObject = pointArrow;
                moveRange = worldMoveRange;

                uiPoint.SetActive(false);
                
            } else if (teachList [0].GetComponent<CanvasRenderer> ()) {
                
                   pointArrow.SetActive(false);

                    Rect objectRect = teachList[0].GetComponent<RectTransform>().rect;
                    // Parenting to the target keeps the pointer with the UI element. The scale is
                    // reset after reparenting, and the pointer is raised by one eighth of the rect
                    // height.
                    uiPoint.transform.SetParent(teachList[0].transform);

                   
                    uiPoint.transform.position = teachList[0].transform.position;
                    uiPoint.transform.localScale = new Vector3(1f,1f,1f);
                    uiPoint.transform.Translate(0f, objectRect.height/8, 0f);
                    arrowInitY = uiPoint.transform.position.y;

                    moveObject = uiPointArrow;
                    moveRange = uiMoveRange;

                    uiPointArrow.SetActive(true);
                    uiPoint.SetActive(true);
                    
                    uiTeach=true;
           }
            
        }
        
    }

    //init for event
    private void initEventTeach(){
        // Hides both arrows because event steps use their own prompt instead.
        isEvent=true;

        pointArrow.SetActive(false);
        uiPointArrow.SetActive(false);
    }

    //rotate cam
    private void rotateCam(int angle){
		initEventTeach ();
		// For example, yaw 350 + 30 = 380, and 380 % 360 gives 20. Yaw 10 − 30 gives −20, because
		// the C# remainder keeps the sign, and the next step makes that 340.
		targetValue = Mathf.Round((pivot.transform.eulerAngles.y+angle)%360);

		Debug.Log (targetValue);

        if(targetValue<0f){
            targetValue += 360f;
        }

        // The head object of teachList serves as the swipe prompt, and Update hides it when the
        // step ends.
        swipeObj = teachList[0];
		swipeObj.SetActive(true);
    }

	//collision detection
	void OnTriggerEnter (Collider col) {
		// A collider ends the step only when its tag equals the current step's entry; with no step
		// left nothing happens.
		if (colTagList.Count > 0 && col.tag == colTagList [0]) {
			teachList.RemoveAt(0);
			colTagList.RemoveAt(0);
			nextTarget();
		}		
	}

    //ANIMATION
    public IEnumerator nextSprGrid(){

        // frameNum wraps to 0 at the end of the array. isEvent is checked only after each
        // animDelay wait, so the loop stops within one delay.
        int frameNum = 0;
       while(isEvent){
           eventImg.sprite = eventSpr[frameNum];
            frameNum++;
            if (frameNum == eventSpr.Length)
            {
                frameNum = 0;
            }
            yield return new WaitForSeconds(animDelay);
       }
    }
}
