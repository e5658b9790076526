/*
 * Replaces ordinary spaces in a UI Text with no-break spaces whenever its vertices are rebuilt, so
 * lines do not wrap at spaces.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextEndOfLineFix : MonoBehaviour
{
	public static readonly string no_breaking_space = "\u00A0"; // no break spec space UTF8 code

	private Text m_text;

	void Awake()
	{
		m_text = GetComponent<Text>();

		m_text.RegisterDirtyVerticesCallback(OnTextChange);
	}

	void OnTextChange()
	{
		// Setting text marks the vertices dirty again; this check ends that second pass.
		if (m_text.text.Contains(" "))
		{
			m_text.text = m_text.text.Replace(" ", no_breaking_space);
		}
	}
}
