/*
 * Keeps one lazily created pool of hidden GameObjects, listed by object name. AddPool clears any
 * particle system, hides the object and appends it; GetPool removes the oldest object under a key
 * and shows it again. Destroy destroys every pooled object and empties the pool.
 */
using UnityEngine;
using System.Collections.Generic ;

public class ObjectPool{
	private static ObjectPool _self = null ;
	public static ObjectPool Instance
	{
		get{
			if( _self == null ){
				_self = new ObjectPool() ;
			} 
			return _self ;
		}
	}

	public ObjectPool(){
		mPool = new Dictionary<string,List<GameObject>> () ;
	}
	
	//key是prefab名字
	private Dictionary< string, List<GameObject> > mPool ;

	// 池容量上限
	private int COUNT_MAX = 20 ;

	// 是否池内拥有
	public bool InPool( string path )
	{
		bool inPool = false ;
		if (mPool.ContainsKey (path) == true && mPool[path] != null && mPool[path].Count > 0)
			inPool = true ;
		return inPool ; 
	}

	// 此接口主要用来获取从池子里出来的预制体
	public GameObject GetPool( string path )
	{
		GameObject obj = null ;
		if( mPool.ContainsKey( path ) && mPool[path] != null && mPool[path].Count > 0 ) {
			List<GameObject> list = mPool[path] ;
			obj = list[0] ;
			list.RemoveAt(0) ;
		}
		if( obj != null ){
			obj.SetActive (true);
		}
		return obj ;
	}

	// 加入到池中，或者池外
	public void AddPool( GameObject go )
	{
		if (mPool == null)
			return ;
		if (go == null)
			return ;
		
		// 清除粒子系统上以前的状态
		ParticleSystem ps = go.GetComponent<ParticleSystem> () ;
		if (ps != null) {
			ps.Clear();
		}
		
		// 隐藏对象
		go.SetActive (false);
		
		// 池子里存放的预制体名字
		string name = go.name ;
		
		if (mPool.ContainsKey (name)) {
			// 池内已有
			List<GameObject> list = mPool [name] ; 
			// Re-adding an object already listed leaves the list unchanged.
			if( !list.Contains( go ) ){
				list.Add( go ) ;
			}
		} else {
			// 不存在，新加入
			List<GameObject> list = new List<GameObject>();
			list.Add(go);
			mPool.Add(name, list);
		}
		List<GameObject> objList = mPool[name] ;
		// 限制池容量，保证池子里的对象不大于指定的数量
		if( objList.Count >= COUNT_MAX )
		{
			GameObject objTemp = objList[0] ;
			GameObject.Destroy( objTemp ) ;
			// Destroy takes effect after the frame, so objTemp still tests non-null here.
			if( objTemp != null && !objTemp.activeSelf  ){
				objList.RemoveAt(0) ;
			}
		}
	}
	
	// 清空整个池
	public void Destroy()
	{
		if (mPool == null)
			return ;
		
		foreach (KeyValuePair< string, List<GameObject > > item in mPool) {
			List< GameObject > list = item.Value;
			while( list.Count > 0 ) {
				GameObject go = list[0] ;
				list.RemoveAt(0) ;
				GameObject.Destroy( go ) ;
				go = null ;
			}
		}
		mPool.Clear ();
	}
}
