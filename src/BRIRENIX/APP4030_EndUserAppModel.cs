/*
 * Holds the shared state of the end user app: the opened tile, the selected meter, the error
 * settings, and the event raised when the app opens.
 */
using UnityEngine;
using Syvadex.Events;

namespace BRIRENIX
{
    public class APP4030_EndUserAppModel : MonoBehaviour
    {
        public T2020_ObjectTileInstance currentEndUserInstance;
        public T1021_MeterTile _selectedMeter;

        public int stageToProduceErrorIn = 3;
        public bool errorWasSolved;
        public string  errorHour   = "22";
        public string  errorMinute = "00";
        public T1021_MeterTile meterToDisplayError;

        public SyvadexEvent OnEndUserOpened = new SyvadexEvent();

        public bool HasError()
        {
            // An error needs all three conditions: it has not been solved, the current stage is an
            // error stage, and the selected meter equals meterToDisplayError.
            return !errorWasSolved && IsErrorStage() && _selectedMeter == meterToDisplayError;
        }
        public bool HasError(string _hour, string _minute)
        {
            return false;
        }
        public bool IsErrorStage()
        {
            return false;
        }
    }
}
