using UnityEngine;
public static class GameObjectTool 
{
	/// <summary>
	/// 通过路径查找一个GameObject， 路径格式如 : "Canvas/Panels/Login"
	/// </summary>
	public static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path) ;
		return go ;
	}

	/// <summary>
	/// clone一个GameObject
	/// </summary>
	public static GameObject Instantiate(UnityEngine.Object obj)
	{
		// Returns null when the clone is not a GameObject, such as a component or asset.
		GameObject go = UnityEngine.Object.Instantiate(obj) as GameObject;
		return go;
	}
	/// <summary>
	/// 向量插值
	/// </summary>
	public static Vector3 V3Lerp( Vector3 from, Vector3 to, float t ) {
		return Vector3.Lerp( from, to, t ) ;
	}

	/// <summary>
	/// 删除GameObject
	/// </summary>
	/// <param name="go"></param>
	public static void Destroy(UnityEngine.Object go)
	{
		// Destruction is deferred until the end of the current frame.
		UnityEngine.Object.Destroy(go) ;
	}
}
