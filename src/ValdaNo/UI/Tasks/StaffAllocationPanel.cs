/*
 * Holds references to a staff panel, its selector and its role filter.
 */
using UnityEngine;

namespace ValdaNo.UI
{
    public class StaffAllocationPanel : MonoBehaviour
    {
        public GuiPanel panel;
        public StaffSelector selector;
        public RoleFilter roleFilter;
    }
}
