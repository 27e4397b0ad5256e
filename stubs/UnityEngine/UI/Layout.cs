// Stands in for Unity UI's layout components: they hold their settings; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class LayoutElement : UIBehaviour
	{
		[SerializeField] float m_PreferredWidth = -1f, m_PreferredHeight = -1f;
		public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
		public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
	}

	public abstract class LayoutGroup : UIBehaviour { }

	public class VerticalLayoutGroup : LayoutGroup { }

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

		[SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
		[SerializeField] protected Constraint m_Constraint;
		public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
		public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }
	}

	public class LayoutRebuilder
	{
		/// <summary>
		/// Does nothing here, whereas Unity recalculates the layout under the given root at once.
		/// </summary>
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
	}

	public static class LayoutUtility
	{
		// A LayoutElement's preferred size when it sets one, else a Text's, else the rectangle's own.
		public static float GetPreferredHeight(RectTransform rect)
		{
			var le = rect.GetComponent<LayoutElement>();
			if (le != null && le.enabled && le.preferredHeight >= 0f) return le.preferredHeight;
			var t = rect.GetComponent<Text>();
			return t != null ? Mathf.Max(t.preferredHeight, rect.rect.height) : rect.rect.height;
		}
		public static float GetPreferredWidth(RectTransform rect)
		{
			var le = rect.GetComponent<LayoutElement>();
			return le != null && le.enabled && le.preferredWidth >= 0f ? le.preferredWidth : rect.rect.width;
		}
	}
}
