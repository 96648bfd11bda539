using System;
using System.Collections.Generic;
using System.Linq;
using ValdaNo.Data;
using ValdaNo.Research;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
#if QFSW_QC
using QFSW.QC;
#endif

namespace ValdaNo.UI
{
    /**
     * Base of all selections:
     * For single selectors wraps VirtualList allowing finite number of selections.
     * Optimized to only maintain top visible width of widgets in memory.
     * For other container types use DynamicPrefabs
     */
    public abstract class RichSelector<TData, TWidget> : MonoBehaviour, ISingleSelector,
                                                         VirtualList.IListSource where TWidget : MonoBehaviour
    {
        [Serializable]
        public class SelectorEvent : UnityEvent<TData>
        {
        }

        public enum Policies
        {
            /// <summary>
            /// No mandatory selection, clicking another toggles the selection
            /// </summary>
            NONE_TO_ONE,

            /// <summary>
            /// Zero or One selection, clicking another toggles the selection
            /// </summary>
            NONE_TO_NONE,

            /// <summary>
            /// One mandatory selection, clicking another toggles the selection
            /// </summary>
            ONE_TO_ONE
        }

        public enum Triggers
        {
            /// <summary>
            /// Toggle one select another
            /// </summary>
            ON_CLICK,

            /// <summary>
            /// Clicking a toggle changes selection.
            /// </summary>
            ON_CHANGE
        }

        public bool                                   multiSelector;
        public VirtualList.AbstractVirtualList        virtualList;
        [FormerlySerializedAs("selection")] [Space]
        public TWidget                                display;
        public NullableWidget                         nullable;
        [Space]
        public int                                    minItemCount;
        public Policies                               policy;
        public Triggers                               trigger;
        [Space]
        public UnityEvent                             onSelected;
        public SelectorEvent                          onValueChanged;
        [Header("OBSOLETE")]
        public TWidget                                prefab;
        public RectTransform                          content;
        public UnityEngine.UI.ScrollRect              scroll;
        public OptInt                                 maxSelection = 1;
        private readonly List<TData>                  selection    = new List<TData>();
        private readonly List<TData>                  filtered     = new List<TData>();
        private readonly List<TData>                  disabled     = new List<TData>();
        private readonly List<TData>                  locked       = new List<TData>();
        private readonly List<TWidget>                widgets      = new List<TWidget>();
        private readonly List<TData>                  idBuffer     = new List<TData>();
        private readonly List<TData>                  nullSource   = new List<TData>();

        public abstract bool hasSelection { get; }
        protected abstract void SetupElement(TData data, TWidget widget);
        protected Func<TData, bool>                   filter;
        protected Func<TData, TData, int>             sorter;

        public TData                                        single   => selection.FirstOrDefault();
        public IReadOnlyList<TData>                         multi    => selection;
        public TWidget                                      activeWidget { get; private set; }
        public IEnumerable<TData>                           source  { get; protected set; }

        System.Action ISingleSelector.onSelected { get; set; }

        /// <summary>
        /// If we deselect all and the policy requires a selection this will be applied instead.
        /// </summary>
        protected virtual TData GetDefault()
        {
            return default;
        }

        protected RichSelector()
        {
        }

        protected virtual bool IsDefault(TData data)
        {
            return Equals(data, default);
        }

        public void SetSource(IEnumerable<TData> source, bool notify = true)
        {
            this.source = source ?? nullSource;
            OnSourceChange();
            Refresh(true, notify);
            if (display != null) SetupElement(single, display);
        }

        public int Count => filtered.Count;
        
        public void SetSorter(Func<TData, IComparable> getter, SortingOrder order = SortingOrder.DESCENDING)
        {
            sorter = order == SortingOrder.NONE || getter == null
                ? null
                : (a, b) => getter(a).CompareTo(getter(b)) * (order == SortingOrder.DESCENDING ? 1 : -1);
            Refresh(false);
        }

        public void SetSorter(Func<TData, string> id, ITechScope scope, Func<TData, IComparable> getter,
            SortingOrder order)
        {
            sorter = (a, b) =>
            {
                if (TechSvc.I.IsUnlocked(id(a), scope) == TechSvc.I.IsUnlocked(id(b), scope))
                {
                    return order == SortingOrder.NONE || getter == null
                        ? 0
                        : getter(a).CompareTo(getter(b)) * (order == SortingOrder.DESCENDING ? 1 : -1);
                }

                return !TechSvc.I.IsUnlocked(id(a), scope) ? 1 : -1;
            };

            Refresh(false);
        }

        public void SetSorter(Func<TData, TData, int> sorter)
        {
            this.sorter = sorter;
            Refresh(false);
        }

        /// <summary>
        /// Apply consideration for a given selection.
        /// </summary>
        public void SetFilter(Func<TData, bool> filter)
        {
            this.filter = filter;
            Refresh(false);
        }

        public void SetDisabled(params TData[] disabled)
        {
            SetDisabled(disabled, false);
        }

        public void SetDisabled(IEnumerable<TData> disabled, bool enforcePolicy = false)
        {
            idBuffer.ForceFill(disabled?.Where(item => !IsDefault(item)));
            if (idBuffer.All(l => this.disabled.Contains(l)) && this.disabled.All(l => idBuffer.Contains(l))) return;
            this.disabled.ForceFill(idBuffer.Where(item => !IsDefault(item)));
            Refresh(enforcePolicy);
        }

        public void SetLocked(params TData[] locked)
        {
            SetLocked((IEnumerable<TData>)locked);
        }

        public void SetLocked(IEnumerable<TData> locked)
        {
            idBuffer.ForceFill(locked?.Where(item => !IsDefault(item)));
            if (idBuffer.All(l => this.locked.Contains(l)) && this.locked.All(l => idBuffer.Contains(l))) return;
            this.locked.ForceFill(idBuffer.Where(item => !IsDefault(item)));
            Refresh(false);
        }

        private bool suspendEvents;

        public void SelectAll(bool includeLocked = false, bool notify = true)
        {
            suspendEvents = !notify;
            foreach (var v in filtered.Where(d => includeLocked || !locked.Contains(d)))
                Toggle(v, true, true);
            if (display != null) SetupElement(single, display);

            suspendEvents = false;
        }

        public void Clear(bool notify = true)
        {
            suspendEvents = !notify;
            for (int i = selection.Count - 1; i >= 0; i--)
                Toggle(selection[i], false, true);
            if (display != null) SetupElement(single, display);

            suspendEvents = false;
        }
        
        public void LockTo(TData data, bool notify = true)
        {
            if (this is ILockableWidget l1)
                l1.locked = true;
            if (display is ILockableWidget l2)
                l2.locked = true;
            Select(data, notify);
        } 

        public void Select(TData data, bool notify = true)
        {
            if (IsDefault(data))
            {
                Clear(false);
                return;
            }

            if (selection.Contains(data)) return;
            suspendEvents = !notify;
            Toggle(data, !IsDefault(data), true);
            if (display != null) SetupElement(single, display);

            suspendEvents = false;
        }

        private TData GetFirstAvailable()
        {
            foreach (var current in source)
            {
                if (!disabled.Contains(current) && !locked.Contains(current) && (filter == null || filter(current))) return current;
            }

            return GetDefault();
        }

        int VirtualList.IListSource.Count => UnityEngine.Mathf.Max(filtered.Count, minItemCount);

        void VirtualList.IListSource.SetItem(GameObject view, int index)
        {
            var w = view.GetComponent<TWidget>();
            InternalSetup(index, w);
        }

        public void Refresh(bool fillContent = true, bool notify = true)
        {
            source ??= nullSource;

            var oldSelection = single;
            for (int i = selection.Count - 1; i >= 0; i--)
            {
                if (disabled.Contains(selection[i]))
                {
                    selection.RemoveAt(i);
                    continue;
                }

                if (locked.Contains(selection[i]))
                {
                    selection.RemoveAt(i);
                }
            }

            if (fillContent)
            {
                for (int i = selection.Count - 1; i >= 0; i--)
                {
                    if (!source.Contains(selection[i])) selection.RemoveAt(i);
                }
            }

            filtered.Clear();
            filtered.AddRange(source.Where(filter ?? (x => true)));
            if (sorter != null) filtered.Sort((a, b) => sorter(a, b));

            if (fillContent && policy == Policies.ONE_TO_ONE && selection.Count == 0)
                selection.Add(GetFirstAvailable());

            suspendEvents = true;
            Rebuild();
            if (display != null) SetupElement(single, display);

            suspendEvents = false;
            if (nullable != null) nullable.CheckForNull(single);

            if (!Equals(oldSelection, single) & notify)
                SignalChange();
        }

        protected void Rebuild()
        {
            if (virtualList != null)
            {
                virtualList.SetSourceAndCenterOn(this, single == null ? 0 : filtered.IndexOf(single));
            }
            else
            {
                content.UpdateTable(prefab, filtered.Count, minItemCount,
                    InternalSetup, FillerSetup
                    , widgets);

                if (scroll) scroll.horizontalNormalizedPosition = 0;
            }
        }

        public bool IsAtMaxSelection()
        {
            return maxSelection.active && !(selection.Count < maxSelection);
        }

        private void Toggle(TData value, bool on, bool force)
        {
            if (!source.Contains(value) && !force)
            {
                value = default;
            }

            var atMax = IsAtMaxSelection();
            if (!on && policy != Policies.NONE_TO_NONE && !force && multi.Count <= 1)
            {
                ToggleWidget(single, true);
                if (!suspendEvents && trigger == Triggers.ON_CLICK) SignalChange();
                return;
            }

            if (!on)
            {
                ToggleWidget(value, false);
                selection.Remove(value);
                if (atMax != IsAtMaxSelection()) Rebuild();
                if (!suspendEvents) SignalChange();
                if (display != null) SetupElement(single, display);
                OnSelectionChange();
                return;
            }

            if (selection.Contains(value)) return;
            if (multiSelector == false)
            {
                ToggleWidget(single, false);
                selection.Remove(single);
            }
            else if (IsAtMaxSelection())
            {
                ToggleWidget(value, false);
                Rebuild();
                return;
            }

            ToggleWidget(value, true);
            selection.Add(value);
            if (atMax != IsAtMaxSelection()) Rebuild();
            if (display != null) SetupElement(value, display);

            if (!suspendEvents) SignalChange();
            OnSelectionChange();
        }

        protected virtual void OnSelectionChange()
        {
        }

        protected virtual void OnSourceChange()
        {
        }

        private void InternalSetup(int index, TWidget widget)
        {
            // Null Case
            if (index >= filtered.Count)
            {
                if (widget is IInteractable i) i.interactable = true;
                if (widget is IButtonBacked b)
                {
                    b.ForceToggled(false);
                    b.onButtonClick = null;
                }

                if (widget is IToggleBacked t)
                {
                    t.ForceToggled(false);
                    t.onToggleChange = null;
                }

                SetupElement(GetDefault(), widget);
                if (widget is IInteractable m)
                {
                    if (m.interactable) m.interactable = !IsAtMaxSelection();
                }

                return;
            }

            // Real Data
            var data = filtered[index];
            if (widget is IInteractable y) y.interactable = !disabled.Contains(data);

            if (widget is ILockableWidget a) a.locked = locked.Contains(data);

            if (widget is IButtonBacked f)
            {
                f.ForceToggled(selection.Contains(filtered[index]));
                f.onButtonClick = () => Toggle(filtered[index], true, false);
            }

            if (widget is IToggleBacked g)
            {
                g.ForceToggled(selection.Contains(filtered[index]));
                g.onToggleChange = on => Toggle(filtered[index], on, false);
            }

            SetupElement(filtered[index], widget);

            if (widget is IInteractable h)
            {
                if (h.interactable) h.interactable = !IsAtMaxSelection() || multi.Contains(filtered[index]);
            }
        }

        private void FillerSetup(int index, TWidget widget)
        {
            if (widget is IInteractable i) i.interactable = true;
            if (widget is IButtonBacked b) b.onButtonClick = null;
            if (widget is IToggleBacked t) t.onToggleChange = null;
            SetupElement(GetDefault(), widget);
        }

        private TWidget GetWidget(TData data)
        {
            int idx = filtered.IndexOf(data);
            if (virtualList != null)
            {
                var go = virtualList.GetCell(idx);
                if (go != null) return go.GetComponent<TWidget>();
                return null;
            }

            if (idx == -1 || idx >= widgets.Count) return null;
            return widgets[idx];
        }

        private void ToggleWidget(TData data, bool state)
        {
            ToggleWidget(GetWidget(data), state);
        }

        private void ToggleWidget(TWidget widget, bool state)
        {
            if (widget is IButtonBacked ib) ib.ForceToggled(state);
            if (widget is IToggleBacked it) it.ForceToggled(state);
            activeWidget = state ? widget : null;
        }

        bool Equals(TData value1, TData value2)
        {
            return EqualityComparer<TData>.Default.Equals(value1, value2);
        }

        private void SignalChange()
        {
            onSelected?.Invoke();
            onValueChanged?.Invoke(single);
            (this as ISingleSelector).onSelected?.Invoke();
        }
    }
}
