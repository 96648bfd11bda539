/*
 * Window that forwards a franchise id to its required FranchiseBinder, which Reset fills in the
 * editor.
 */
using ValdaNo.Services;
using UnityEngine;

namespace ValdaNo.UI
{
    [RequireComponent(typeof(FranchiseBinder))]
    public class FranchiseFileWindow : MonoBehaviour
    {
        public FranchiseBinder binder;

        public GuiWindow guiWindow;

        void Reset ()
        {
            binder = GetComponent<FranchiseBinder>();
        }

        public void Bind (string franchiseId)
        {
            binder.Bind(franchiseId);
        }
    }
}
