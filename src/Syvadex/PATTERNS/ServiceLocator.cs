/*
 * Holds one service per instance; ProvideService replaces it.
 */
namespace Syvadex.PATTERNS
{
	public class ServiceLocator<T>
	{
		private T service;
		
		public T GetService()
		{
			return service;
		}
		
		public void ProvideService(T _service)
		{
			service = _service;
		}
	}
}
