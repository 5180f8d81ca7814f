using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Syvadex.i18n
{
    /// <summary>
    /// Keeps one language button on at a time, like a ToggleGroup that cannot be switched off.
    /// </summary>
    public class SyvadexI18nLanguageButtonGroup : MonoBehaviour
    {
        private readonly List<SyvadexI18nLanguageButton> buttons = new List<SyvadexI18nLanguageButton>();

        public void RegisterButtons(SyvadexI18nLanguageButton _button)
        {
            if (!buttons.Contains(_button)) buttons.Add(_button);
        }

        public void UnregisterButtons(SyvadexI18nLanguageButton _button)
        {
            buttons.Remove(_button);
        }

        public bool AnyButtonOn()
        {
            return buttons.Any(b => b != null && b.IsOn);
        }

        /// <summary>
        /// Switches every other registered button off.
        /// </summary>
        public void NotifyButtonOn(SyvadexI18nLanguageButton _button)
        {
            foreach (var other in buttons.ToArray())
                if (other != _button && other != null) other.IsOn = false;
        }

        /// <summary>
        /// Drops destroyed buttons and switches the first one on when none is.
        /// </summary>
        public void EnsureValidState()
        {
            buttons.RemoveAll(b => b == null);
            if (buttons.Count > 0 && !AnyButtonOn()) buttons[0].IsOn = true;
        }
    }
}
