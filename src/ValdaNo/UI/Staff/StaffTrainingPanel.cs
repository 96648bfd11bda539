/*
 * Holds the panel and the training-template selector that StaffManagementPanel opens and listens
 * to.
 */
using ValdaNo.Services;
using ValdaNo.Tasks;
using UnityEngine;

namespace ValdaNo.UI
{
    public class StaffTrainingPanel : MonoBehaviour
    {
        public GuiPanel         panel;
        public TrainingSelector selector;

        private string staffId;
    }
}
