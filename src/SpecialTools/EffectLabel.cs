/*
 * Base for floating battle labels: it holds the shown object, an alive flag and a type, offers a
 * per-frame hook, and has a helper that places a label near a projected world point.
 */
using UnityEngine;
public class EffectLabel
{
    public GameObject LabelModel;
    public Vector3 Position;
    protected int mType;
    public bool Alive;
    public int baseType = -1;
    public EffectLabel()
    {

    }
    public virtual void InitType(int _type)
    {
        baseType = _type;
    }
    public virtual void OnUpdate()
    {

    }
    private float randomx;
    private float randomy;
    public Vector3 GetPosition(Vector3 position)
    {
        // This only logs; the projection below still runs.
        if(IHelp.GetMainCamera() ==null )
        {
            Debug.LogError("main camera null");
        }
        // After projecting, x is jittered by up to ±0.1 and y is raised by 0.5 plus a value in
        // [-0.15, 0.05]. The label therefore lands 0.35 to 0.55 above the point, with depth
        // cleared.
        Vector3 tempPosition = IHelp.Pos3Dto2D(position);
        randomx = UnityEngine.Random.Range(-0.1f, 0.1f);
        randomy = UnityEngine.Random.Range(-0.15f, 0.05f);
		tempPosition.x += randomx;
        tempPosition.y += 0.5f + randomy;
		tempPosition.z = 0;
        return tempPosition;
    }
    public void Destroy()
    {

        GameObjectTool.Destroy(LabelModel);
    }

}
