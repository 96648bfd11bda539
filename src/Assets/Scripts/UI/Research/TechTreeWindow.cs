using ValdaNo.Data;
using ValdaNo.Localization;
using ValdaNo.Research;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ValdaNo.UI
{
	public class TechTreeWindow : MonoBehaviour
	{
		public GuiWindow guiWindow;
	}
}
