// Stand-in for Quantum Console (QFSW.QC): the console component, opened and closed by the player.
using UnityEngine;

namespace QFSW.QC
{
    public class QuantumConsole : MonoBehaviour
    {
        public bool IsActive { get; private set; }

        public void Activate() => IsActive = enabled;

        public void Deactivate() => IsActive = false;
    }
}
