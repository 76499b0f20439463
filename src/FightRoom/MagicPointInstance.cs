/*
 * Spawns one collectible magic point at a time at one of three scene anchors and applies its
 * effect when touched. Init caches the anchors. CreatPoint picks an anchor, builds the point and
 * hooks TouchPoint into its touch check. TouchPoint fires the type's skill behaviour on the main
 * hero, destroys the point and allows the next spawn.
 */
using UnityEngine; 
using System.Collections.Generic; 

public class MagicPointInstance : IMonoBase
{
    private Dictionary<int, Transform> mMagicPoint;
    private MagicPoint mPrePoint;

    private float timecount = 5f;
    private bool mStarted = false;
    private bool isSpawn = false;

    private string labpointpath = "force/effect/labeleffects/point";
	public void Init()
	{
	    mMagicPoint = new Dictionary<int, Transform>();
	    // Keys 1 to 3 match the integer Random.Range(1, 4) in CreatPoint, whose upper bound is
	    // exclusive. Each FightContainer/MagicPoint_n object must exist.
	    for (int i = 1; i < 4; i++)
	    {
	       Transform signPoint = GameObjectTool.Find("FightContainer/MagicPoint_" + i).transform;
	       mMagicPoint.Add(i,signPoint);
	    }
        mStarted = true;
	    isSpawn = false;
	}

    public override void Update()
    {
    }

    public void CreatPoint()
    {
        // isSpawn stays true until the current point is touched, so further calls are ignored
        // while a point is on the field.
        if (isSpawn)
            return;
        isSpawn = true;

        int i = Random.Range(1,4);

        mPrePoint = CreatMagicPoint(mMagicPoint[i].transform.localPosition);
        mPrePoint.point.GetComponent<MagicPointTouchCheck>().Init(TouchPoint);
        Debug.LogError("creat point :" + i +" type :" + mPrePoint.type);
    }

    public MagicPoint CreatMagicPoint(Vector3 pos)
    {
        MagicPoint point = new MagicPoint();
        // Type 1 to 3, the same values as MagicType.
        point.type = Random.Range(1, 4);
        string ab = ComTool.GetABNameByPath(labpointpath);
        Object obj = IResManager.Instance.GetRes(labpointpath, ab);
        GameObject model = GameObjectTool.Instantiate(obj);
        model.transform.parent = FightManager.GetInstance().GetContainer();
        model.transform.localPosition = pos;
        model.name = "magic_" + point.type;
        model.SetActive(true);
        point.point = model;
        return point;
    }


    public void TouchPoint( )
    {
        isSpawn = false;
        timecount =5f;
        TouchMagicPoint(mPrePoint);
        GameObjectTool.Destroy(mPrePoint.point);
        mPrePoint = null;
    }

    public void TouchMagicPoint(MagicPoint point)
    {
        // id stays 0 if the type matches none of the three MagicType values.
        int id = 0;
        if (point.type == MagicType.Recover)
        {
            id = 5000003;
        }
        else if (point.type == MagicType.Fire)
        {
           id =5000001 ;
        }
        else if (point.type == MagicType.Ice)
        {
            id = 5000002;
        }

        FightSkillManager.GetInstance().PlayBehavior(id, FightManager.GetInstance().GetMainHero());
    }


	public void OnDestroy()
	{



	    // Init must have run, since the anchor dictionary is cleared without a null check.
	    if (mPrePoint != null)
	    {
	        GameObjectTool.Destroy(mPrePoint.point);
	        mPrePoint = null;
	    }
		mMagicPoint.Clear ();
		mMagicPoint = null;
	}
}

public class MagicType
{
    public const int Recover = 1;
    public const int Fire = 2;
    public const int Ice = 3;
}

public class MagicPoint
{
    public int type;
    public GameObject point;
}
