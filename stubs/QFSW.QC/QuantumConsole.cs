// Stand-in for Quantum Console (QFSW.QC): the console component and whether it is open.
using UnityEngine;

namespace QFSW.QC
{
    public class QuantumConsole : MonoBehaviour
    {
        public bool IsActive { get; private set; }
    }
}
