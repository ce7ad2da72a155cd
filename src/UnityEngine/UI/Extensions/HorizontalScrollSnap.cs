/*
 * Turns a ScrollRect into a paged horizontal carousel for level selection. Awake records one
 * content position per child page, plus a shorter list, PositionsLevels, that keeps two of every
 * three pages. A drag ends in one of two ways: a short, quick swipe steps one page, and any other
 * drag eases to the nearest recorded page; Update performs the easing each frame. Update also
 * shows only the elements near the center marker, and it shows the left or right arrow when the
 * view is more than one level page away from the last unlocked level. _currentScreen is shared
 * state: the step methods read it, and the start of a drag recomputes it from the nearest
 * position.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
	[RequireComponent(typeof (ScrollRect))]
	[AddComponentMenu("Layout/Extensions/Horizontal Scroll Snap")]
	public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler{
		/// <summary>
		/// Content localPosition that Update eases toward while _lerp is true.
		/// </summary>
		private Vector3 _lerp_target;
		private bool _lerp;
		/// <summary>
		/// Content localPosition of each page; index i is read at normalized position
		/// i/(_screens-1).
		/// </summary>
		private List<Vector3> _positions;
		[TooltipAttribute("The currently active page")]
		[SerializeField]
		private int _currentScreen;
		private ScrollRect _scroll_rect;
		private int _screens = 1;
		private Vector3 _startPosition;
		/// <summary>
		/// Frames counted since the drag began; OnEndDrag compares this with _fastSwipeTarget to
		/// decide whether the swipe was quick.
		/// </summary>
		private int _fastSwipeCounter;
		private readonly int _fastSwipeTarget = 30;
		/// <summary>
		/// OnEndDrag sets this back to true, so the first OnDrag of the next gesture reruns
		/// OnBeginDrag.
		/// </summary>
		private bool _startDrag = true;
		private bool _fastSwipeTimer;
		public GameObject center;
		private float[] distancesForAllElements;
		public GameObject[] elements;
		public GameObject[] elementsLevels;
		private int elementsLength;
		private bool fastSwipe;
		public GameObject leftButton;
		public GameObject rightButton;
		private float previousScreensContainerPosX;

		[TooltipAttribute("The distance between two pages, by default 3 times the height of the control")]
		public int PageStep;

		public int FastSwipeThreshold = 10;

		[TooltipAttribute("The screen / page to start the control on")]
		public int StartingScreen = 1;

		[TooltipAttribute("Transition speed between pages. (optional)")]
		public float transitionSpeed = 7.5f;

		public bool UseFastSwipe = true;


		/// <summary>
		/// The container with Layout Group which contains all pages
		/// </summary>
		public Transform ScreensContainer { get; set; }
		/// <summary>
		/// Every page position except each third one (indexes 0,1,3,4,6,7,...); GoToScreen and the
		/// unlocked-level scrolls index it by level number.
		/// </summary>
		public List<Vector3> PositionsLevels { get; private set; }

		/// <summary>
		/// can be public or used in OnEndDrag method
		/// </summary>
		public int CurrentPage
		{
			get { return _currentScreen; }
		}

		private void Awake(){
			elementsLength = elements.Length;
			distancesForAllElements = new float[elementsLength];

			_scroll_rect = gameObject.GetComponent<ScrollRect>();
			ScreensContainer = _scroll_rect.content;
			_screens = ScreensContainer.childCount;


			
			// Forced to 1 whatever the inspector holds, so the control always opens at normalized
			// position 0.
			StartingScreen = 1;

			_lerp = false;
			// on first start, set values to 0
			_positions = new List<Vector3>();
			// calculate positions for pages
			if (_screens > 0){
				for (var i = 0; i < _screens; i++){
					// Each page position is recorded by moving the ScrollRect to a normalized stop
					// and reading the content position back; for example, 5 pages give stops 0,
					// 0.25, 0.5, 0.75 and 1.
					_scroll_rect.horizontalNormalizedPosition = (float)i / Mathf.Max(_screens - 1, 1);
					_positions.Add(ScreensContainer.localPosition);
				}
			}

			PositionsLevels = new List<Vector3>(_positions);

			int j = 0;
			for(int i = 0; i < PositionsLevels.Count; i++)
			{
				// Compacts the list in place, keeping pages whose index mod 3 is 0 or 1. With 6
				// pages, indexes 0,1,3,4 are kept, j ends at 4, and RemoveRange drops the two
				// leftover tail entries.
				if(i % 3 == 0 || i % 3 == 1)
				{
					PositionsLevels[j] = PositionsLevels[i];
					j++;
				}
			}
			PositionsLevels.RemoveRange(j, PositionsLevels.Count - j);

			// set first
			_scroll_rect.horizontalNormalizedPosition = (float)(StartingScreen - 1) / Mathf.Max(_screens - 1, 1);
		}

		private void Start(){
			if (PageStep == 0){
				// When left at 0, the step is computed from the rect's width.
				PageStep = (int) _scroll_rect.GetComponent<RectTransform>().rect.width * 3;
			}

			_lerp = false;
			_currentScreen = StartingScreen;
		}

		private void Update()
		{
			float containerPosX = ScreensContainer.transform.position.x;
			if(Variables.startHorizontalScroll)
			{	
				// Element visibility is recomputed only on frames where the container actually
				// moved.
				if(containerPosX != previousScreensContainerPosX)
				{
					for(int i = 0; i < elementsLength; i++)
					{
						distancesForAllElements[i] = Mathf.Abs(center.transform.position.x - elements[i].transform.position.x);
						// Elements more than 25 world units from the center marker in x are
						// hidden; SetActive is called only when the state changes.
						if(distancesForAllElements[i] > 25)
						{
							if(elements[i].activeInHierarchy)
								elements[i].SetActive(false);
						}
						else
						{
							if(!elements[i].activeInHierarchy)
								elements[i].SetActive(true);
						}
					}
					previousScreensContainerPosX = containerPosX;
				}
			}	

			if (_lerp) {
				// Each frame covers a fraction (transitionSpeed * deltaTime) of the remaining
				// distance, so motion slows near the target; easing stops within 0.005 units.
				ScreensContainer.localPosition = Vector3.Lerp (ScreensContainer.localPosition, _lerp_target, transitionSpeed * Time.deltaTime);
				if (Vector3.Distance (ScreensContainer.localPosition, _lerp_target) < 0.005f) {
					_lerp = false;
				}
			}

			if(_fastSwipeTimer) {_fastSwipeCounter += 1;}
			ToggleLeftButton();
			ToggleRightButton();
		}

		public void NextScreen(){
			if (_currentScreen < _screens - 1) {
				_currentScreen++;
				_lerp = true;
				_lerp_target = _positions [_currentScreen];
			}
		}

		public void PreviousScreen(){
			if(_currentScreen > 0){
				_currentScreen--;
				_lerp = true;
				_lerp_target = _positions [_currentScreen];
			}
		}

		/// <summary>
		/// Jumps without easing and indexes PositionsLevels, not _positions, so screenIndex counts
		/// level pages.
		/// </summary>
		public void GoToScreen(int screenIndex)
		{
			ScreensContainer.localPosition = PositionsLevels[screenIndex];
		}

		/// <summary>
		/// Unlike NextScreen, this leaves _currentScreen unchanged; the next drag start recomputes
		/// it from the nearest position.
		/// </summary>
		private void NextScreenCommand(){
			if (_currentScreen < _screens - 1) {
				_lerp = true;
				_lerp_target = _positions [_currentScreen + 1];
			}
		}

		private void PrevScreenCommand(){
			if(_currentScreen > 0){
				_lerp = true;
				_lerp_target = _positions [_currentScreen - 1];
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="start"> Takes current transform anchored position</param>
		/// <param name="positions"> list of positions available to scroll view</param>
		/// <returns> returns the closest in the list of positions passed in, to the current position of the controller</returns>
		private Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions)
		{
			// Returns Vector3.zero for an empty list; on a tie the earlier position wins because
			// the comparison is strict.
			Vector3 closest = Vector3.zero;
			float distance = float.PositiveInfinity;

			foreach(Vector3 position in positions)
			{
				if (Vector3.Distance (start, position) < distance)
				{
					distance = Vector3.Distance (start, position);
					closest = position;
				}
			}

			return closest;
		}


		/// <summary>
		/// 
		/// </summary>
		/// <returns> The screen where the controller currently is</returns>
		public int CurrentScreen(){
			// Snaps the current content position to the nearest page and, as a side effect, stores
			// that index in _currentScreen.
			var closestposition = FindClosestFrom (ScreensContainer.localPosition, _positions);
			return _currentScreen = GetPageforPosition(closestposition, _positions);
		}

		private int GetPageforPosition(Vector3 pos, List<Vector3> listOfPositions){
			// Exact equality works because pos always comes from the same list; a position with no
			// match maps to 0.
			for (int i = 0; i < listOfPositions.Count; ++i) {
				if (listOfPositions [i] == pos) {
				 return i;
				 }
			}
			return 0;
		}

		/// <summary>
		/// Enables immediate update of the inspector visualisation for the starting screen
		/// </summary>
		private void OnValidate(){
			// Keeps StartingScreen within 1 to the child count while editing; Awake sets it to 1
			// at runtime regardless.
			int screenCount = gameObject.GetComponent<ScrollRect>().content.childCount;
			if(StartingScreen > screenCount){
				StartingScreen = screenCount;
			}
			if(StartingScreen < 1){
				StartingScreen = 1;
			}
		}

		/// <summary>
		/// Add a new child to this scroll snap
		/// </summary>
		public void AddChild(GameObject GO){
			// The content is reset to the start before reparenting, then the page count and the
			// page positions are read again and the view restored from _currentScreen.
			_scroll_rect.horizontalNormalizedPosition = 0;
			
			GO.transform.SetParent(ScreensContainer);
			Awake();
			_scroll_rect.horizontalNormalizedPosition = (float)_currentScreen / Mathf.Max(_screens - 1, 1);
		}

		/// <summary>
		/// Remove a new child to this scroll snap
		/// </summary>
		public void RemoveChild(int index, out GameObject ChildRemoved){
			ChildRemoved = null;
			if(index < 0 || index > ScreensContainer.childCount) return;
			_scroll_rect.horizontalNormalizedPosition = 0;
			// Here we use a Transform because it implements IEnumerable while GameObject doesn't
			// Doesn't effect performance because transform are componants that are always on a gameobject
			Transform containerTransform = ScreensContainer.transform;
			int i = 0;
			// Transform enumerates its direct children in sibling order, so i counts siblings
			// until it reaches index.
			foreach (Transform child in containerTransform) {
				if (i == index) {
					// GameObjects which were anchored in the UI need to set their parent to null to persist outside the controller
					child.SetParent(null);
					ChildRemoved = child.gameObject;
					break;
				}
				i++;
			}
			// The page count and the page positions are read again for the pages left.
			Awake();
			if(_currentScreen > (_screens - 1)){
				_currentScreen = _screens - 1;
			}
			_scroll_rect.horizontalNormalizedPosition = (float)_currentScreen / Mathf.Max(_screens - 1, 1);
		}

		public void ScrollLeftToUnlocked()
		{
			if(_currentScreen > 0)
			{
				_lerp = true;
				_lerp_target = PositionsLevels[GetLastUnlockedLevelNumber()];
			}
		}

		public void ScrollRightToUnlocked()
		{
			if(_currentScreen <= elementsLength)
			{
				_lerp = true;
				_lerp_target = PositionsLevels[GetLastUnlockedLevelNumber()];
			}
		}

		public int GetLastUnlockedLevelNumber()
		{
			// Returns the highest index in 0..elementsLevels.Length-1 whose isLevelUnlocked flag
			// in the open world (currentWorld * 10 + i) is 1, or 0 when none is set; the result is
			// used as an index into PositionsLevels.
			int lastUnlockedLevel = 0;
			for(int i = 0; i <= (elementsLevels.Length - 1); i++)
			{
				if(Variables.isLevelUnlocked[GeneralSettings.currentWorld * 10 + i] == 1)
				{
					lastUnlockedLevel = i;
				}
			}
			return lastUnlockedLevel;
		}

		private int CurrentScreenBetweenLevels(){
			var closestposition = FindClosestFrom (ScreensContainer.localPosition, PositionsLevels);
			return GetPageforPosition(closestposition, PositionsLevels);
		}

		public void ToggleLeftButton()
		{
			if(leftButton != null)
			{
				// Shown when the view is two or more level pages past the last unlocked one; for
				// example, nearest page 5 with unlocked level 2 gives 3.
				if(CurrentScreenBetweenLevels() - GetLastUnlockedLevelNumber() > 1)
				{
					leftButton.SetActive(true);
				}
				else
				{
					leftButton.SetActive(false);
				}
			}
		}

		public void ToggleRightButton()
		{
			if(rightButton != null)
			{
				// Mirrors the left arrow: shown when the view is two or more level pages before
				// the last unlocked one.
				if(CurrentScreenBetweenLevels() - GetLastUnlockedLevelNumber() < -1)
				{
					rightButton.SetActive(true);
				}
				else
				{
					rightButton.SetActive(false);
				}
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			_startPosition = ScreensContainer.localPosition;
			_fastSwipeCounter = 0;
			_fastSwipeTimer = true;
			_currentScreen = CurrentScreen ();
		}
		public void OnEndDrag(PointerEventData eventData){
			_startDrag = true;
			if (_scroll_rect.horizontal){
                if (UseFastSwipe){
	                fastSwipe = false;
					_fastSwipeTimer = false;
					// A swipe is fast when it ended within 30 frames and moved more than
					// FastSwipeThreshold in x. For example, start x 0 and end x -40 after 20
					// frames, with threshold 10, gives a positive difference and steps to the next
					// page.
					if (_fastSwipeCounter <= _fastSwipeTarget) {
						if (Math.Abs (_startPosition.x - ScreensContainer.localPosition.x) > FastSwipeThreshold) {
							fastSwipe = true;
						}
					}
					if (fastSwipe) {
						if (_startPosition.x - ScreensContainer.localPosition.x > 0){
							NextScreenCommand ();
						} else{
							PrevScreenCommand ();
						}

						// Stops a scroll sound that is still playing before starting it again.
						if(SoundManager.Instance.soundMenusScroll.isPlaying)
						{
							SoundManager.Instance.soundMenusScroll.Stop();
						}
						SoundManager.Instance.SoundMenusScroll();
					} else{
						_lerp = true;
						_lerp_target = FindClosestFrom(ScreensContainer.localPosition, _positions );
						_currentScreen = GetPageforPosition(_lerp_target, _positions);
					}
                }else{
                    _lerp = true;
                    _lerp_target = FindClosestFrom( ScreensContainer.localPosition, _positions );
                    _currentScreen = GetPageforPosition(_lerp_target, _positions);
                }
			}
		}

		///Fires as the user drags (is called on every drag)
		public void OnDrag(PointerEventData eventData)
        {
			// Any drag cancels the current easing so that Update does not pull the content while
			// the finger moves it.
			_lerp = false;

			// The first OnDrag of each gesture repeats the begin-drag setup; _startDrag stays
			// false until OnEndDrag.
			if (_startDrag) {
				OnBeginDrag (eventData);
				_startDrag = false;
			}
		}
	}
}
