/*
 * A static save signal: setting Set invokes it, and enabled managers subscribe their Save to it.
 */
using System;

namespace Syvadex.GameSettings
{
    public class SyvadexSettingSaveEvent
    {
        public static Action OnSave = () => { };
    }
}
