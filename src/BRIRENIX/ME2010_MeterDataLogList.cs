/*
 * Fills a list view with meter package entries, creating one entry per source item whose total
 * meter reading is positive.
 */
using Syvadex.PATTERNS;
using UnityEngine;

namespace BRIRENIX
{
    public class ME2010_MeterDataLogList : FillListView<C3065_RegularMeterPackageData, ME2020_MeterDataListModel>
    {
        protected override void FillList(C3065_RegularMeterPackageData[] _source)
        {
            // A null CurrentList does not stop filling here, because null compared with 0 is
            // false.
            if (model.CurrentList?.Length == 0 || entryPrefab == null) return;
            if (_source == null) return;
            foreach (var entry in _source)
            {
                // Packages with a zero or negative total get no entry.
                if (entry.meterReading.TotalMeterReading > 0)
                    CreateEntry(entry);
            }
        }
    }
}
