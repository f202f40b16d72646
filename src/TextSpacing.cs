/*
 * Spreads text by shifting glyph quad k right by k times _textSpacing, leaving the first quad in
 * place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1;
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!this.IsActive() || vh.currentVertCount == 0)
        {
            return;
        }

        List<UIVertex> v = new List<UIVertex>();
        vh.GetUIVertexStream(v);
        int count = vh.currentIndexCount;
        UIVertex uiv;
        for (int i = 6; i < count; i++)
        {
            uiv = v[i];
            uiv.position += new Vector3(_textSpacing * (i / 6), 0);
            v[i] = uiv;

            if(i%6<=2)
            {
                // The stream holds six vertices per quad (0,1,2,2,3,0) against four stored, so
                // stream slots 0-2 map to vertices 0-2 and slot 4 to vertex 3; for example i = 10
                // writes vertex 7.
                vh.SetUIVertex(uiv, (i/6) * 4+(i%6));
            }
            if (i % 6 == 4)
            {
                vh.SetUIVertex(uiv, (i / 6) * 4 + (i % 6)-1);
            }
        }
    }
}
