/*
 * Loads a texture from Resources by path and assigns it to the UITexture on the same object,
 * adding a UITexture first if there is none.
 */
using UnityEngine;

/// <summary>
/// 图片：按资源路径把图片加载到同一节点的UITexture上
/// </summary>
public class AsynTexture : MonoBehaviour
{
    private UITexture GetUITexture()
    {
        UITexture tex = GetComponent<UITexture>();
        if (tex == null)
        {
            tex = gameObject.AddComponent<UITexture>();
        }
        return tex;
    }

    /// <summary>
    /// 设置图片，scale不为零时同时设置缩放
    /// </summary>
    public void SetData(string path, Vector3 scale)
    {
        Texture texture = null;
        if (!string.IsNullOrEmpty(path))
        {
            texture = Resources.Load(path, typeof(Texture)) as Texture;
            if (texture == null)
            {
                Debug.LogError("AsynTexture: no texture " + path);
            }
        }
        // An empty path, or one that fails to load, sets the texture to null and so clears the
        // image.
        GetUITexture().mainTexture = texture;
        // A zero vector leaves the scale unchanged.
        if (scale != Vector3.zero)
        {
            transform.localScale = scale;
        }
    }

    public Texture GetTexture()
    {
        return GetUITexture().mainTexture;
    }

    public void ClearData()
    {
        GetUITexture().mainTexture = null;
    }
}
