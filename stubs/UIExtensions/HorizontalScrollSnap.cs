// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions): HorizontalScrollSnap, a paged horizontal
// scroll whose pages are the children of its content, with a pagination of toggles, and the RectTransform.GetParentCanvas() extension.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        [Serializable] public class SelectionChangeStartEvent : UnityEvent { }
        [Serializable] public class SelectionChangeEndEvent : UnityEvent<int> { }

        [Tooltip("Holds the pages; this object's own transform when empty")]
        public RectTransform Content;
        public int StartingScreen;
        [Tooltip("Holds a toggle a page; the current page's is on")]
        public GameObject Pagination;
        [SerializeField] float _pageStep = 1f;
        public SelectionChangeStartEvent OnSelectionChangeStartEvent = new SelectionChangeStartEvent();
        public SelectionChangeEndEvent OnSelectionChangeEndEvent = new SelectionChangeEndEvent();

        int currentPage;

        /// <summary>The page shown, 0 with no pages.</summary>
        public int CurrentPage { get { return currentPage; } }

        /// <summary>Distance between page centres, as a fraction of the scroll's width.</summary>
        public float PageStep
        {
            get { return _pageStep; }
            set { _pageStep = value; Layout(); }
        }

        public Transform ContentTransform { get { return Content != null ? (Transform)Content : transform; } }

        public int ChildCount { get { return ContentTransform.childCount; } }

        // Pages and their toggles may have been added while the scroll was hidden.
        void OnEnable()
        {
            Layout();
        }

        void Start()
        {
            currentPage = Mathf.Clamp(StartingScreen, 0, Math.Max(0, ChildCount - 1));
            Layout();
        }

        /// <summary>Parents the page under the content, as the last page.</summary>
        public void AddChild(GameObject GO, bool WorldPositionStays = false)
        {
            GO.transform.SetParent(ContentTransform, WorldPositionStays);
            Layout();
        }

        /// <summary>Unparents every page and hands them back; the scroll is back on page 0.</summary>
        public void RemoveAllChildren(out GameObject[] ChildrenRemoved)
        {
            List<GameObject> removed = new List<GameObject>();
            Transform content = ContentTransform;
            while (content.childCount > 0)
            {
                Transform child = content.GetChild(0);
                child.SetParent(null, false);
                removed.Add(child.gameObject);
            }
            currentPage = 0;
            ChildrenRemoved = removed.ToArray();
        }

        /// <summary>The host's swipe: shows that page (clamped to the pages) and raises the change events.</summary>
        public void GoToScreen(int screenIndex)
        {
            OnSelectionChangeStartEvent.Invoke();
            currentPage = Mathf.Clamp(screenIndex, 0, Math.Max(0, ChildCount - 1));
            Layout();
            OnSelectionChangeEndEvent.Invoke(currentPage);
        }

        public void NextScreen() { GoToScreen(currentPage + 1); }
        public void PreviousScreen() { GoToScreen(currentPage - 1); }

        // The current page sits at the content's centre, its neighbours PageStep scroll widths apart.
        void Layout()
        {
            Transform content = ContentTransform;
            RectTransform self = GetComponent<RectTransform>();
            float width = self != null ? self.rect.width : 0f;
            for (int i = 0; i < content.childCount; i++)
            {
                RectTransform page = content.GetChild(i) as RectTransform;
                if (page == null) continue;
                float step = width > 0 ? width * _pageStep : page.sizeDelta.x;
                page.anchoredPosition = new Vector2((i - currentPage) * step, page.anchoredPosition.y);
            }
            if (Pagination == null) return;
            for (int i = 0; i < Pagination.transform.childCount; i++)
            {
                Toggle toggle = Pagination.transform.GetChild(i).GetComponent<Toggle>();
                if (toggle != null) toggle.isOn = i == currentPage;
            }
        }
    }

    public static class UIExtensionMethods
    {
        /// <summary>The nearest Canvas on this object or its parents (active or not).</summary>
        public static Canvas GetParentCanvas(this RectTransform rt)
        {
            for (Transform t = rt; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null) return canvas;
            }
            return null;
        }
    }
}
