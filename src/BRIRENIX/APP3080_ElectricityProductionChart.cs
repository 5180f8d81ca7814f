/*
 * Plots past and projected hourly electricity production and usage from three JSON files as
 * stacked lines on a line chart, and flashes the supply shortage line until a redispatch is made.
 * Awake loads the files into dictionaries keyed by hour. OnEnable, the hour event, the reset
 * event, the redispatch button and the per-type toggles all end in RefreshView. RefreshView clears
 * every category and refills it from the past data and from whichever projection isCorrected
 * selects. Each new hour copies the projected entry of the hour that just ended into the past
 * data, so the history grows out of the projection. LateUpdate sets the flash colour while
 * isCorrected is false.
 */
using ChartAndGraph;
using Syvadex.i18n;
using FullSerializer;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BRIRENIX
{
    public class APP3080_ElectricityProductionChart : MonoBehaviour
    {
        /// <summary>
        /// Its categories must be named after the ProductionType enum names, because every point
        /// and colour lookup here uses ToString of the type.
        /// </summary>
        public GraphChart lineChart;
        public Button btn_redispatch;
        public GameObject txt_RedispatchDone;
        #region Data
        private Dictionary<int, ChartValues> pastData; // key ist die stunde im Tag
        private Dictionary<int, ChartValues> projectedPreDispatch; // key ist die stunde im Tag
        private Dictionary<int, ChartValues> projectedCorrected; // key ist die stunde im Tag
        /// <summary>
        /// Chooses which projection GetProjectedData returns; Redispatch sets it and only OnReset
        /// clears it. While it is true, LateUpdate stops flashing the shortage line.
        /// </summary>
        private bool isCorrected;

        /// <summary>
        /// These paths are appended directly to Application.streamingAssetsPath, so each one must
        /// start with a slash.
        /// </summary>
        public string pastDataPath = "/ElectricityProductionAndUsage.json";
        public string projectedPreDispatchPath = "/ElectricityProductionAndUsageProjectedWrong.json";
        public string projectedCorrectedPath = "/ElectricityProductionAndUsageProjectedCorrected.json";
        #endregion

        /// <summary>
        /// Null until the first NewDateHour event. After that it holds the hour whose projected
        /// entry is copied into pastData on the next event.
        /// </summary>
        public int? currentHour; // wenn von der stunde kein value vorhanden ist, dann wird der Wert vom der projection für die nächsten 

        #region DisplaySettings
        private float shortageCycleTime = 1;
        public Color shortageOriginalColor = Color.red;
        public Color shortageHightlightColor = Color.white;
        /// <summary>
        /// Types whose lines are drawn and stacked. The toggle methods add and remove entries, and
        /// all nine types start visible.
        /// </summary>
        private List<ProductionType> productionTypesToDisplay = new List<ProductionType>() 
        {
            ProductionType.Gas, ProductionType.Storage, ProductionType.TotalUsage, 
            ProductionType.Water, ProductionType.PV, ProductionType.WindOffshore, 
            ProductionType.WindOnShore, ProductionType.TotalProduction, ProductionType.SupplyShortage 
        };
        #endregion
        #region Events
        void Awake()
        {
            // A missing file gives an empty list and so an empty dictionary. An empty pastData
            // makes RefreshView skip filling the chart.
            List<ChartValues> past = readChartValueJSON(Application.streamingAssetsPath + pastDataPath);
            List<ChartValues> projected = readChartValueJSON(Application.streamingAssetsPath + projectedPreDispatchPath);
            List<ChartValues> projectedCorrected = readChartValueJSON(Application.streamingAssetsPath + projectedCorrectedPath);

            // ToDictionary throws if a file holds two entries with the same hour.
            pastData = past.ToDictionary(m => m.hour, m => m);
            projectedPreDispatch = projected.ToDictionary(m => m.hour, m => m);
            this.projectedCorrected = projectedCorrected.ToDictionary(m => m.hour, m => m);

            txt_RedispatchDone.SetActive(false);
        }
        private void OnEnable()
        {
            // Draws straight away for the current simulated hour, so the chart is filled before
            // the next hour event arrives.
            RefreshView(TS1020_TimeSystemModel.date.Hour);

            E1010_Events.NewDateHour.Register(NewHour);
            E1010_Events.Reset.Register(OnReset);
        }
        private void OnDisable()
        {
            E1010_Events.NewDateHour.Unregister(NewHour);
            E1010_Events.Reset.Unregister(OnReset);
        }

        private void OnReset()
        {
            isCorrected = false;
            btn_redispatch.gameObject.SetActive(true);
            txt_RedispatchDone.SetActive(false);
            RefreshView(TS1020_TimeSystemModel.date.Hour);
        }

        private List<ChartValues> readChartValueJSON(string _path)
        {
            List<ChartValues> results = new List<ChartValues>();
            // When the file does not exist, the empty list is returned rather than null, so Awake
            // can always call ToDictionary on the result.
            if (File.Exists(_path))
            {
                using (StreamReader r = new StreamReader(File.Open(_path, FileMode.Open, FileAccess.Read)))
                {
                    string json = r.ReadToEnd();
                    results = fsJson.Deserialize<List<ChartValues>>(json);
                }
            }
            return results;
        }
        #endregion
        public void Redispatch()
        {
            isCorrected = true;
            btn_redispatch.gameObject.SetActive(false);
            txt_RedispatchDone.SetActive(true);
            // Once isCorrected is true, LateUpdate no longer sets the colour. This line restores
            // the plain shortage colour so the last flash colour does not stay.
            SetColorOfCategory(ProductionType.SupplyShortage.ToString(), shortageOriginalColor);
            RefreshView(TS1020_TimeSystemModel.date.Hour);
            // Raised after the redraw, so the chart already shows the corrected projection when
            // listeners run.
            E1010_Events.OnRedispatch.Invoke();
        }
        private void NewHour(System.DateTime _time)
        {
            Debug.Log("Time is " + _time.ToString());


            // copy the projection data to the past data for the past hour
            if(currentHour != null)
            {
                // Overwrites the past entry for the hour that just ended with the projection
                // active at that moment. Corrected values therefore enter the history only for
                // hours that end after the redispatch.
                pastData[(int)currentHour] = GetProjectedData()[(int)currentHour];
            }
            currentHour = _time.Hour;
            RefreshView(_time.Hour);
        }
        private void RefreshView(int _currentHour)
        {
        
            // Every clear and every added point below falls inside this one batch, which ends
            // after the vertical size is set.
            lineChart.DataSource.StartBatch();
            float verticalSize = 10;

            var projectedData = GetProjectedData();

            if (lineChart != null && pastData.Count > 0)
            {
                ClearCategories();
                // Past data is drawn as day 1 and the projection as day 2, and FillChart moves
                // hours before _currentHour one day later. With _currentHour 10, past hours 10–23
                // land on day 1 and past hours 0–9 on day 2. Projected hours 10–23 land on day 2
                // and projected hours 0–9 on day 3, so day 2 joins the past morning with the
                // projected rest of the day.
                verticalSize = FillChart(pastData, 1, _currentHour);
                var valueInDay = FillChart(projectedData, 2, _currentHour);
                if (valueInDay > verticalSize)
                {
                    verticalSize = valueInDay;
                }
            }
            // the vertical size has to dividable by 10
            verticalSize = Mathf.CeilToInt(verticalSize);
            // Rounds up to the next multiple of 10 after CeilToInt. For example 23.4 becomes 24,
            // and 24 - 4 + 10 gives 30; a value of 40 stays 40.
            if (verticalSize % 10 != 0)
            {
                verticalSize = verticalSize - (verticalSize % 10) + 10;
            }
            lineChart.DataSource.VerticalViewSize = verticalSize;
            lineChart.DataSource.EndBatch();

        }
        public Dictionary<int, ChartValues> GetProjectedData()
        {
            if (isCorrected)
                return projectedCorrected;
            else return projectedPreDispatch;
        }
        /// <summary>
        /// Adds one point per visible category for each of the 24 hours and returns the largest
        /// stacked value or total production seen, never less than 10. It reads keys 0 to 23 of
        /// _valuesToFill, so the dictionary needs all 24 hours. _day is the day of month used for
        /// hours from _startHour onward.
        /// </summary>
        public float FillChart(Dictionary<int, ChartValues> _valuesToFill, int _day, int _startHour)
        {
            float verticalSize = 10;
            int day = _day;
            for (int i = 0; i < 24; i++)
            {

                if (i >= _startHour)
                {
                    day = _day;
                }
                else
                {
                    day = _day + 1;
                }

                float currentAddedValue = 0;
                float totalProductionValue = 0;
                float totalUsageValue = 0;

                // The time of day comes from the entry's own hour and minute fields; the day of
                // month comes from the shift above.
                System.DateTime curentDate = new System.DateTime(2022, 1, day, _valuesToFill[i].hour, _valuesToFill[i].minute, 0);
                foreach (ChartValue item in _valuesToFill[i].values)
                {
                    float currentValue = item.productionInGW;
                    // wenn es kein Gesamtwert ist, werden die einzelnen Werte für die Effektive Stromproduktion mit addiert.
                    if (item.productionType != ProductionType.TotalUsage &&
                        item.productionType != ProductionType.TotalProduction && 
                        item.productionType != ProductionType.SupplyShortage)
                    {
                        // totalProductionValue sums every individual type, visible or hidden,
                        // while currentAddedValue sums only the visible ones.
                        totalProductionValue += item.productionInGW;
                        if (productionTypesToDisplay.Contains(item.productionType))
                        {
                            // Stacking: each visible type is plotted on top of the visible types
                            // that come before it in the entry's list. With PV 5 and then Gas 3,
                            // both visible, PV is drawn at 5 and Gas at 8; with PV hidden, Gas is
                            // drawn at 3.
                            currentValue += currentAddedValue;
                            currentAddedValue = currentValue;
                        }

                    }

                    if(item.productionType == ProductionType.TotalUsage)
                    {
                        totalUsageValue = item.productionInGW;
                    }
                    // benötigt für die Skalierung der Vertikalen Skala
                    if (currentValue > verticalSize)
                    {
                        verticalSize = currentValue;
                    }

                    // sollte dieser Punkt nicht angezeigt werden, wird er auch nicht Displayed.
                    DisplayLine(item.productionType, curentDate, currentValue);
                }
                
                // benötigt für die Skalierung der Vertikalen Skala
                if (totalProductionValue > verticalSize)
                {
                    verticalSize = totalProductionValue;
                }
                // The computed sum of all individual types is drawn after the item loop, whether
                // or not those types are visible.
                DisplayLine(ProductionType.TotalProduction, curentDate, totalProductionValue);

                float currentShortage = 0;
                if(totalUsageValue > totalProductionValue)
                {
                    // Worked example: usage 50, total production 40 and a visible stacked sum of
                    // 30 give 50 - (40 - 30) = 40. With every type visible, the shortage equals
                    // usage. When usage does not exceed production, the shortage stays 0.
                    currentShortage = totalUsageValue - (totalProductionValue - currentAddedValue);
                }
                    
                DisplayLine(ProductionType.SupplyShortage, curentDate, currentShortage);

            }

            return verticalSize;
        }

        private void DisplayLine(ProductionType _type, System.DateTime _time, float _value)
        {
            // Hidden types keep their chart category, but after ClearCategories it receives no
            // points.
            if (productionTypesToDisplay.Contains(_type) == false) return;
            lineChart.DataSource.AddPointToCategory(_type.ToString(), _time, _value);
        }
        /// <summary>
        /// Clears all nine categories whether or not they are visible, so a type that was just
        /// hidden loses its old points on the next refresh.
        /// </summary>
        private void ClearCategories()
        {
            lineChart.DataSource.ClearCategory(ProductionType.PV.ToString());
            lineChart.DataSource.ClearCategory(ProductionType.Water.ToString());
            lineChart.DataSource.ClearCategory(ProductionType.Gas.ToString());
            lineChart.DataSource.ClearCategory(ProductionType.Storage.ToString());
            lineChart.DataSource.ClearCategory(ProductionType.WindOffshore.ToString());
            lineChart.DataSource.ClearCategory(ProductionType.WindOnShore.ToString());
            lineChart.DataSource.ClearCategory(ProductionType.TotalUsage.ToString());
            lineChart.DataSource.ClearCategory(ProductionType.TotalProduction.ToString());
            lineChart.DataSource.ClearCategory(ProductionType.SupplyShortage.ToString());

        }

        /// <summary>
        /// UI toggle callbacks: each one passes its single type to ToggleProductionTypesToDisplay.
        /// </summary>
        public void TogglePV(bool _isOn)
        {
            ToggleProductionTypesToDisplay(_isOn, ProductionType.PV);
        }
        public void ToggleWater(bool _isOn)
        {
            ToggleProductionTypesToDisplay(_isOn, ProductionType.Water);
        }
        public void ToggleGas(bool _isOn)
        {
            ToggleProductionTypesToDisplay(_isOn, ProductionType.Gas);
        }
        public void ToggleStorage(bool _isOn)
        {
            ToggleProductionTypesToDisplay(_isOn, ProductionType.Storage);
        }
        public void ToggleWindOffshore(bool _isOn)
        {
            ToggleProductionTypesToDisplay(_isOn, ProductionType.WindOffshore);
        }
        public void ToggleWindOnShore(bool _isOn)
        {
            ToggleProductionTypesToDisplay(_isOn, ProductionType.WindOnShore);
        }
        
        public void ToggleTotalUsage(bool _isOn)
        {
            ToggleProductionTypesToDisplay(_isOn, ProductionType.TotalUsage);
        }
        public void ToggleTotalProduction(bool _isOn)
        {
            ToggleProductionTypesToDisplay(_isOn, ProductionType.TotalProduction);
        }
        public void ToggleSupplyShortage(bool _isOn)
        {
            ToggleProductionTypesToDisplay(_isOn, ProductionType.SupplyShortage);
        }
        /// <summary>
        /// After changing the shown types the chart is redrawn for the current hour.
        /// </summary>
        private void ToggleProductionTypesToDisplay(bool _isOn, ProductionType _type)
        {
            // The Contains checks keep each type in the list at most once, so repeated toggles
            // neither add duplicates nor fail.
            if (_isOn)
            {
                if (productionTypesToDisplay.Contains(_type) == false)
                {
                    productionTypesToDisplay.Add(_type);
                }
            } else
            {
                if (productionTypesToDisplay.Contains(_type))
                {
                    productionTypesToDisplay.Remove(_type);
                }
            }
            RefreshView(TS1020_TimeSystemModel.date.Hour);

        }



        private float currentFlashTime;
        private bool IsHighlighted = false;
        /// <summary>
        /// The highlight flag flips every shortageCycleTime seconds, and within each phase the
        /// colour is lerped by the elapsed fraction. With a cycle of 1, half a second into a
        /// non-highlighted phase the colour is halfway from the original colour to the highlight
        /// colour. The next phase runs back again, so one full back-and-forth takes 2 seconds.
        /// </summary>
        private void LateUpdate()
        {
            if (isCorrected == false)
            {
                if (currentFlashTime >= shortageCycleTime)
                {
                    currentFlashTime = 0;
                    IsHighlighted = !IsHighlighted;
                }
                var percentage = currentFlashTime / shortageCycleTime;
                var color = shortageOriginalColor;
                if (IsHighlighted)
                {

                    color = Color.Lerp(shortageHightlightColor, shortageOriginalColor, percentage);
                }
                else
                {

                    color = Color.Lerp(shortageOriginalColor, shortageHightlightColor, percentage);
                }


                SetColorOfCategory(ProductionType.SupplyShortage.ToString(), color);

                // Time is added after the colour is set, so the first frame of each phase uses a
                // fraction of 0.
                currentFlashTime += Time.deltaTime;
            }


        }

        public void SetColorOfCategory(string _category, Color _color)
        {
            Material material;
            bool categoryFound = false;
            lineChart.DataSource.GetCategoryFill(_category, out material, out categoryFound);
            material.color = _color;
        }
    }
    /// <summary>
    /// One time point as stored in the JSON files. hour is the dictionary key, hour and minute give
    /// the plotted time, and values holds the per-type readings in stacking order.
    /// </summary>
    [System.Serializable]
    public class ChartValues {

        public int hour;
        public int minute;
        public List<ChartValue> values;
    }

    /// <summary>
    /// One reading in GW; usage and shortage entries use the same shape.
    /// </summary>
    [System.Serializable]
    public class ChartValue {
        public ProductionType productionType;
        public float productionInGW;
    }
}
