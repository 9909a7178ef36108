// Stand-in for EnhancedScroller's EnhancedScrollerCellView: the base of a cell; cells with the same identifier are reused.
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public string cellIdentifier;
    }
}
