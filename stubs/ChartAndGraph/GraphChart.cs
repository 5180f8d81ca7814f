// Stand-in for Chart and Graph's ChartAndGraph.GraphChart, GraphData, DoubleVector2 and ChartDateUtility (small working replacement; not the vendor's code).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartAndGraph
{
    [Serializable]
    public struct DoubleVector2
    {
        public double x, y;
        public DoubleVector2(double _x, double _y) { x = _x; y = _y; }
    }

    public static class ChartDateUtility
    {
        private static readonly DateTime epoch = new DateTime(1970, 1, 1);

        // A date as an x value: seconds since 1970-01-01.
        public static double DateToValue(DateTime _date) => (_date - epoch).TotalSeconds;
        public static DateTime ValueToDate(double _value) => epoch.AddSeconds(_value);
    }

    // A graph's categories (lines, each with its points and fill material) and its view.
    [Serializable]
    public class GraphData
    {
        [Serializable]
        private class Category
        {
            public string name;
            public Material fillMaterial;
            public List<DoubleVector2> points = new List<DoubleVector2>();
        }

        [SerializeField] private List<Category> categories = new List<Category>();

        public double VerticalViewSize = 100;

        // In Unity, changes between StartBatch and EndBatch are drawn together; nothing is drawn here.
        public void StartBatch() { }
        public void EndBatch() { }

        // Categories are set up in the inspector in Unity; here the host adds them.
        public void AddCategory(string _category, Material _fillMaterial)
        {
            if (HasCategory(_category)) throw new ArgumentException("category already exists: " + _category);
            categories.Add(new Category { name = _category, fillMaterial = _fillMaterial });
        }

        public bool HasCategory(string _category) => Find(_category) != null;

        public void ClearCategory(string _category) => Get(_category).points.Clear();

        public void AddPointToCategory(string _category, double _x, double _y) => Get(_category).points.Add(new DoubleVector2(_x, _y));

        public void AddPointToCategory(string _category, DateTime _x, double _y) => AddPointToCategory(_category, ChartDateUtility.DateToValue(_x), _y);

        public int GetPointCount(string _category) => Get(_category).points.Count;

        public DoubleVector2 GetPoint(string _category, int _index) => Get(_category).points[_index];

        // The category's fill material; _found tells whether the category exists (material null if not).
        public void GetCategoryFill(string _category, out Material _fill, out bool _found)
        {
            Category category = Find(_category);
            _found = category != null;
            _fill = category?.fillMaterial;
        }

        private Category Find(string _category) => categories.Find(_c => _c.name == _category);

        private Category Get(string _category)
            => Find(_category) ?? throw new ArgumentException("no such category: " + _category);
    }

    public class GraphChart : MonoBehaviour
    {
        [SerializeField] private GraphData data = new GraphData();

        public GraphData DataSource => data;
    }
}
