/*
 * Prism module whose Initialize does nothing, so loading it registers nothing.
 */
using Microsoft.Practices.Prism.Modularity;

namespace DaldaLia.M5.Desktop
{
	public class DialogServiceModule : IModule
	{
	    public void Initialize()
		{

        }
	}
}
