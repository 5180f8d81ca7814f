/*
 * Shows the current EMT tile's on-demand reading for its last day. It fills in the meter name, ID,
 * unit and a bar chart of total readings, scrolls the chart, and then raises OnDemandReadingDone.
 * It refreshes when enabled and on new data for the same tile.
 */
using UnityEngine;
using CP.ProChart;
using System.Linq;
using BRIRENIX.UI_UserInterface.UI4000_Visualizers;
using UnityEngine.UI;
using Syvadex.i18n;
using TMPro;

namespace BRIRENIX {
	public class APP3040_OnDemandReadingLogView : MonoBehaviour {

		public APP3040_EMTAppModel model;

		public UI4011_LogVisualizer LogVisualizer;

		public RectTransform Viewport;
		public RectTransform Content;
		public Scrollbar Scrollbar;

		public SyvadexI18nText i18n_unit;
		public TextMeshProUGUI txt_meterId;
		public SyvadexI18nTextFromIdentifier i18n_meterName;


		void OnEnable() {

			E1010_Events.OnNewEMTData.Register(RefreshView);

			RefreshView(model.currentEmtInstance);
		}

		private void OnDisable() {

			E1010_Events.OnNewEMTData.Unregister(RefreshView);
		}

		private void RefreshView(T20231_EMTStage1to5TileInstance _emt) {

			if(_emt != model.currentEmtInstance) {
				return;
			}

			// When there is no day data, the method returns before raising OnDemandReadingDone.
			C3065_DayPackageData dayData = model.currentEmtInstance.GetOnDemandLogData(model.currentEmtInstance.LastDayData);

			if(dayData == null) {
				return;
			}

			i18n_meterName.SetIdentifier(dayData.meterTileInstance.tile.i18n_NameID);

			txt_meterId.text = dayData.meterTileInstance.meterDisplayID;

			i18n_unit.SetSectionAndLine(dayData.meterTileInstance.meterTile.UnitReference);

			// A fresh data set drops points left over from an earlier, longer day.
			LogVisualizer.dataSet = new ChartData2D();

			for(int i = 0; i < dayData.meterReadings.Count; i++) {
				// All readings go into series 0, in the order of the sorted values, with one
				// column per reading.
				LogVisualizer.dataSet[0, i] = (float)dayData.meterReadings.Values[i].TotalMeterReading;
			}

			LogVisualizer.UpdateLabels();

			// With 24 readings and 12 bars, expectedCount is 47 and visibleCount is 23, so the
			// ratio is about 2.04. InverseLerp then clamps to 1 and scrolls to the end. With 6
			// readings the ratio is about 0.48, which usually clamps to 0.
			int expectedCount = 2 * (dayData.meterReadings.Count) - 1;
			int visibleCount = 2 * LogVisualizer.Bars - 1;

			float visibleRatio = (float)expectedCount / visibleCount;

			Scrollbar.value = Mathf.InverseLerp(Viewport.rect.width, Content.rect.width, visibleRatio * Content.rect.width);
			E1010_Events.OnDemandReadingDone.Invoke();

		}



	}
}
