/*
 * Keeps one service per type T in a static field; ProvideService overwrites it and GetService
 * reads it.
 */
namespace Syvadex.PATTERNS
{
    public abstract class StaticServiceLocator<T> {

        private static T service;

        public static T GetService() {
            return service;
        }

        public static void ProvideService(T _service) {
            service = _service;
        }
    }
}
