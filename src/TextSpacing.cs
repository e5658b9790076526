/*
 * Spreads the glyphs of a UI Text horizontally by adding _textSpacing per character position
 * within each line. Line turns each text line into a range of the triangle stream, which holds six
 * vertices per character. ModifyMesh shifts those vertices and writes them back into the
 * four-vertex quads of the VertexHelper.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A span of the triangle stream for one text line, at six vertices per character.
/// </summary>
public class Line
{
    private int _startVertexIndex;
    private int _endVertexIndex;
    private int _vertexCount;

    public Line(int startVertexIndex, int length)
    {
        _startVertexIndex = startVertexIndex;
        // E.g. start 0 and length 3 give end 17 and count 18.
        _endVertexIndex = (length * 6) - 1 + startVertexIndex;
        _vertexCount = length * 6;
    }

    public int StartVertexIndex { get { return _startVertexIndex; } }
    public int EndVertexIndex { get { return _endVertexIndex; } }
    public int VertexCount { get { return _vertexCount; } }
}

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }

        Text _text = GetComponent<Text>();
        if(_text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }

        List<UIVertex> _stream = new List<UIVertex>();

        vh.GetUIVertexStream(_stream);

        string[] lineStrings = _text.text.Split('\n');
        Line[] lines = new Line[lineStrings.Length];
        for (int n = 0; n < lines.Length; n++)
        {
            if (n == 0)
            {
                // Every line except the last counts one extra character for its newline quad.
                lines[n] = new Line(0, lineStrings[n].Length + 1);
            }
            else if (n > 0 && n < lines.Length - 1)
            {
                lines[n] = new Line(lines[n - 1].EndVertexIndex + 1, lineStrings[n].Length + 1);
            }
            else
            {
                lines[n] = new Line(lines[n - 1].EndVertexIndex + 1, lineStrings[n].Length);
            }
        }

        for (int i = 0; i < lines.Length; i++)
        {
            // Starting six vertices in leaves the first character in place; the k-th character
            // moves k times the spacing, e.g. vertices 12 to 17 move by twice _textSpacing.
            for (int j = lines[i].StartVertexIndex + 6; j <= lines[i].EndVertexIndex; j++)
            {
                if (j < 0 || j >= _stream.Count)
                {
                    continue;
                }

                var latin = _stream[j];
                latin.position += new Vector3(_textSpacing * ((j - lines[i].StartVertexIndex) / 6), 0, 0);
                _stream[j] = latin;

                // The stream lists each quad as vertices 0,1,2,2,3,0, so stream slots 0 to 2 map
                // to quad vertices 0 to 2 and slot 4 to vertex 3; the duplicate slots are skipped.
                if (j % 6 <= 2)
                {
                    vh.SetUIVertex(latin, j / 6 * 4 + j % 6);
                }
                if (j % 6 == 4)
                {
                    vh.SetUIVertex(latin, j / 6 * 4 + j % 6 - 1);
                }
            }
        }
    }
}
