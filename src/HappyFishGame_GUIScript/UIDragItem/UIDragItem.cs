/*
 * Creates a scroll-view item only once it nears the visible area, then shows or hides it as the
 * scroll view moves. CreatDragItem stores the item data and runs Start. Start multiplies up the
 * parent chain's scale, finds the enclosing UIScrollView and subscribes OnDrag to its
 * onMomentumMove, then tries a first spawn. Each momentum tick spawns the item if it is not yet
 * spawned, then toggles it active by its real world position. OnDestroy removes the clone and
 * unsubscribes.
 */
using UnityEngine;

public class UIDragItem {

	public UIScrollView scrollView;
	public GameObject root;
	protected Transform ef;
	protected DragItemData mParameter;
	private bool mStarted;
	protected bool mAlive;
	protected bool isSpawn;
	public int ParentCount = 20;
	protected string movement="Vertical";
	protected Vector3 mWorldPosition;
	private Vector3 mWorldScale;
	/// <summary>
	/// Open world-space band on the scroll axis; positions strictly inside it count as visible.
	/// </summary>
	protected float mLimit1=-4f;
	protected float mLimit2=4f;

	public void CreatDragItem(DragItemData parameter){
		mParameter=parameter;
		Start ();
	}
	protected virtual  void Start () {
	
		mStarted = true;
		GetWorldScale(mParameter.parent);
		FindScrollView(mParameter.parent);
		IsSpawn ();
	}
	private void FindScrollView(Transform tran){
		scrollView = NGUITools.FindInParents<UIScrollView>(tran);
		int i=0;
		// Climbs the hierarchy one level per pass and gives up once i passes ParentCount.
		while (null==scrollView) {
			tran=tran.parent;
			scrollView = NGUITools.FindInParents<UIScrollView>(tran);
			if(i>ParentCount){
				break;
			}
			i++;
		}
		if (null==scrollView) {
			// ef is still null during Start, so the error names the parent.
			string itemName = null != ef ? ef.gameObject.name : mParameter.parent.name;
			Debug.LogError("UI Drag Item :"+itemName+" Cannt Find UIScrollView");
			mAlive=false;
			return;
		}
		scrollView.onMomentumMove+=OnDrag;
		// Any movement other than Vertical or Horizontal makes CheckLimit always false, so the
		// item never spawns.
		movement=scrollView.movement.ToString();
		mAlive=true;
	}
	
	protected virtual void OnDrag(){
		
		if (!IsSpawn ())return;
		GetShowItem ();
	}
	public virtual void GetShowItem(){
		if (!isSpawn) {
						return;
				}
		if (null != scrollView) {
						// Uses the clone's actual transform position, while IsSpawn relied on an
						// estimate.
						if (CheckLimit (ef.position, mLimit1, mLimit2)) {
								SetItemActive (ef, true);
						} else {
								SetItemActive (ef, false);
						}
				}
	}
	/// <summary>
	/// Strict bounds: with -4 and 4, y=3.9 passes but y=4 fails.
	/// </summary>
	public virtual bool CheckLimit(Vector3 value,float min,float max){
		if (movement == "Vertical") {
			if (value.y > min && value.y < max) {
				return true;
				}else{
						return false;
					}
		}else if (movement == "Horizontal") {
			if (value.x > min && value.x < max) {
				return true;
				}else{
						return false;
					}
		}
		return false;
	}
	private void SetItemActive(Transform tran,bool flag){
		// Skips SetActive when the state already matches, since this runs on every momentum tick.
		if (tran.gameObject.activeSelf != flag) {
			tran.gameObject.SetActive(flag);		
		}
	}

	public virtual bool IsSpawn(){
		if(!isSpawn){
			// Estimate: parent.position (0,1,0) plus local (0,200,0) times mWorldScale.y 0.01
			// gives y=3, inside the band, so Init runs.
			mWorldPosition=TransformWroldPoint(mParameter.position,mParameter.parent.position);
			if(CheckLimit(mWorldPosition,mLimit1,mLimit2)){
				Init();
				isSpawn=true;
			}
		}
		return isSpawn;
	}
	private void GetWorldScale(Transform tran){
		Transform parent=tran.parent;
		Vector3 mParentWorldScale=tran.localScale;
		// Product of local scales from tran to the root, ignoring rotation; scales 2 then 0.5 give
		// 1.
		while (null!=parent) {
			Vector3 localScale=parent.transform.localScale;
			mParentWorldScale=new Vector3(mParentWorldScale.x*localScale.x,
			                              mParentWorldScale.y*localScale.y,
			                              mParentWorldScale.z*localScale.z);
			parent=parent.parent;
		}
		mWorldScale=mParentWorldScale;
	}

	private Vector3 TransformWroldPoint(Vector3 point,Transform tran){
		Transform parent=tran;
		Vector3 scale=tran.localScale;
		Vector3 localPosition=point;
		while (null!=parent) {
			scale=parent.transform.localScale;
			localPosition=parent.localPosition+new Vector3(localPosition.x*scale.x,
			                                          localPosition.y*scale.y,
			                                          localPosition.z*scale.z);
			parent=parent.parent;
		}

		return localPosition;
	}
	private Vector3 TransformWroldPoint(Vector3 point,Vector3 worldposition,Vector3 localposition){
		Vector3 scale=new Vector3(worldposition.x/localposition.x,
		                          worldposition.y/localposition.y,
		                          worldposition.z/localposition.z);
		point=worldposition+new Vector3(point.x*scale.x,
		                                point.y*scale.y,
		                                point.z*scale.z);
		return point;	
	}
	private Vector3 TransformWroldPoint(Vector3 point,Vector3 worldposition){		
		point=worldposition+new Vector3(point.x*mWorldScale.x,point.y*mWorldScale.y,point.z*mWorldScale.z);
		return point;	
	}

	public virtual void Init(){
		GameObject go=GameObjectTool.Instantiate(mParameter.root);
		go.SetActive (true);
        // The clone is named by its index.
        go.name=mParameter.index+string.Empty;
		go.transform.parent=mParameter.parent;
		go.transform.localPosition=mParameter.position;
		go.transform.localScale=mParameter.scale;
		root = go;
		ef=go.transform;
	}
	public virtual void OnDestroy(){
		GameObjectTool.Destroy (root);
		ef = null;
		root = null;
		mParameter = null;
		if (null != scrollView) {
				// Unsubscribing keeps the scroll view from calling OnDrag after mParameter is
				// cleared.
				scrollView.onMomentumMove -= OnDrag;
		}
		scrollView = null;
		isSpawn=false;
	}
}
public class DragItemData{
	public int index;
	public Vector3 position;
	public Vector3 scale;
	public Vector3 rotation;
	public GameObject root;
	public Transform parent;
	
}
