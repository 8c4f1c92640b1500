using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Shadow effect that hands the graphic's vertex list to ModifyVertices for derived effects.
/// </summary>
public class ModifiedShadow : Shadow
{
    /// <summary>
    /// The shadow vertices are rebuilt from the vertex stream rather than edited in place.
    /// </summary>
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!this.IsActive())
        return;
        
        var verts = ListPool<UIVertex>.Get();
        vh.GetUIVertexStream(verts);

        ModifyVertices(verts);

        // The stream is a triangle list, so the mesh is rebuilt from it. The pooled list must not
        // be kept by ModifyVertices after this call.
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
        ListPool<UIVertex>.Release(verts);
    }
    
    public virtual void ModifyVertices(List<UIVertex> verts)
    {

    }
}
