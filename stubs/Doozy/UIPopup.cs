// Stand-in for Doozy's Doozy.Engine.UI.UIPopup, UIPopupContentReferences and VisibilityState (small working replacement; not the vendor's code).
using System;
using System.Collections;
using System.Collections.Generic;
using Doozy.Engine.Settings;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Doozy.Engine.UI
{
    public enum VisibilityState { NotVisible, Hiding, Visible, Showing }

    [Serializable]
    public class UIPopupContentReferences
    {
        // The popup's buttons in order; left empty, the popup's Button components in hierarchy order.
        public List<Button> Buttons = new List<Button>();

        // Button i calls callback i when clicked (the listeners added before are removed).
        public void SetButtonsCallbacks(params UnityAction[] _callbacks)
        {
            for (int i = 0; i < _callbacks.Length && i < Buttons.Count; i++)
            {
                if (Buttons[i] == null) continue;
                Buttons[i].onClick.RemoveAllListeners();
                if (_callbacks[i] != null) Buttons[i].onClick.AddListener(_callbacks[i]);
            }
        }
    }

    // A popup made from the prefab registered under its name. Inactive while not visible; showing and
    // hiding take AnimationDuration seconds of unscaled time (Showing/Hiding), then it is Visible or
    // NotVisible; a hidden popup is destroyed when DestroyAfterHide is set.
    public class UIPopup : MonoBehaviour
    {
        private static readonly List<UIPopup> visiblePopups = new List<UIPopup>();

        public string PopupName;
        public float AnimationDuration = 0.5f;
        public bool DestroyAfterHide = true;
        [SerializeField] private UIPopupContentReferences data = new UIPopupContentReferences();
        private Coroutine transition;

        public VisibilityState Visibility { get; private set; } = VisibilityState.NotVisible;

        public UIPopupContentReferences Data
        {
            get
            {
                if (data.Buttons.Count == 0) data.Buttons.AddRange(GetComponentsInChildren<Button>(true));
                return data;
            }
        }

        // The popup shown most recently that is still visible or showing, or null.
        public static UIPopup LastShownPopup
        {
            get
            {
                visiblePopups.RemoveAll(_p => _p == null);
                return visiblePopups.Count > 0 ? visiblePopups[visiblePopups.Count - 1] : null;
            }
        }

        // A new, not yet visible popup from the prefab registered under _popupName; null if none is.
        public static UIPopup GetPopup(string _popupName)
        {
            GameObject prefab = UIPopupDatabase.Get(_popupName);
            UIPopup popup = prefab == null ? null : Instantiate(prefab).GetComponent<UIPopup>();
            if (popup == null)
            {
                Debug.LogWarning("UIPopup: no popup prefab registered as '" + _popupName + "'");
                return null;
            }
            popup.PopupName = _popupName;
            popup.Visibility = VisibilityState.NotVisible;
            popup.gameObject.SetActive(false);
            return popup;
        }

        public void Show() => Show(false);

        public void Show(bool _instantAction)
        {
            if (Visibility == VisibilityState.Visible || Visibility == VisibilityState.Showing) return;
            gameObject.SetActive(true);
            visiblePopups.Remove(this);
            visiblePopups.Add(this);
            Change(VisibilityState.Showing, VisibilityState.Visible, _instantAction);
        }

        public void Hide() => Hide(false);

        public void Hide(bool _instantAction)
        {
            if (this == null) return;   // already destroyed (e.g. with its scene)
            if (Visibility == VisibilityState.NotVisible || Visibility == VisibilityState.Hiding) return;
            visiblePopups.Remove(this);
            Change(VisibilityState.Hiding, VisibilityState.NotVisible, _instantAction);
        }

        private void Change(VisibilityState _during, VisibilityState _end, bool _instant)
        {
            if (transition != null) StopCoroutine(transition);
            transition = null;
            if (_instant || AnimationDuration <= 0 || !gameObject.activeInHierarchy) { Finish(_end); return; }
            Visibility = _during;
            transition = StartCoroutine(Transition(_end));
        }

        private IEnumerator Transition(VisibilityState _end)
        {
            for (float t = 0; t < AnimationDuration; t += Time.unscaledDeltaTime) yield return null;
            transition = null;
            Finish(_end);
        }

        private void Finish(VisibilityState _end)
        {
            Visibility = _end;
            if (_end != VisibilityState.NotVisible) return;
            if (DestroyAfterHide) Destroy(gameObject);
            else gameObject.SetActive(false);
        }
    }
}
