/*
 * Searchable list model asset for meter package data, created from the Unity asset menu.
 */
using Syvadex.PATTERNS;
using UnityEngine;

namespace BRIRENIX
{
    [CreateAssetMenu(fileName = "MeterDataListListModel", menuName = "Scriptable Objects/Lists/MeterDataListListModel", order = 1)]	
    public class ME2020_MeterDataListModel : SearchableListModel<C3065_RegularMeterPackageData>
    {
    }
}
