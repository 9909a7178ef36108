// Stand-in for EnhancedScroller's EnhancedScroller: on ReloadData it asks its delegate for every cell and stacks the
// cells top-down in its ScrollRect's content (or under itself), reusing the cells of the previous load.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScroller : MonoBehaviour
    {
        public IEnhancedScrollerDelegate Delegate;

        private ScrollRect m_ScrollRect;
        private RectTransform m_Container;
        private readonly List<EnhancedScrollerCellView> m_Active = new List<EnhancedScrollerCellView>();
        private readonly List<EnhancedScrollerCellView> m_Recycled = new List<EnhancedScrollerCellView>();

        public void Init()
        {
            m_ScrollRect = GetComponent<ScrollRect>();
            m_Container = m_ScrollRect.content != null ? m_ScrollRect.content : (RectTransform)transform;
        }

        /// <summary>Rebuilds all cells from the delegate and scrolls back to the top.</summary>
        public void ReloadData()
        {
            foreach (var cell in m_Active)
            {
                cell.gameObject.SetActive(false);
                m_Recycled.Add(cell);
            }
            m_Active.Clear();

            float offset = 0;
            int count = Delegate.GetNumberOfCells(this);
            for (int i = 0; i < count; i++)
            {
                float size = Delegate.GetCellViewSize(this, i);
                EnhancedScrollerCellView cell = Delegate.GetCellView(this, i, i);
                cell.transform.SetAsLastSibling();
                ((RectTransform)cell.transform).anchoredPosition = new Vector2(0, -offset);
                offset += size;
            }
            m_Container.sizeDelta = new Vector2(m_Container.sizeDelta.x, offset);
            m_ScrollRect.verticalNormalizedPosition = 1;
        }

        /// <summary>A reused cell with the prefab's identifier, or a new copy of the prefab under the content.</summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView cell = m_Recycled.Find(c => c.cellIdentifier == cellPrefab.cellIdentifier);
            if (cell != null)
            {
                m_Recycled.Remove(cell);
                cell.gameObject.SetActive(true);
            }
            else
            {
                cell = Instantiate(cellPrefab, m_Container, false);
            }
            m_Active.Add(cell);
            return cell;
        }
    }
}
