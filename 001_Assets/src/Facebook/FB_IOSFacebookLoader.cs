
/*
 * Gives the compiled loader its IFacebook by requesting an IOSFacebook component from the factory.
 */
namespace Facebook
{
	public class IOSFacebookLoader : CompiledFacebookLoader
	{
		public IOSFacebookLoader()
			: base()
		{
		}
		protected override IFacebook fb
		{
			get
			{
				// Each read calls the factory again, because nothing is cached here.
				return FBComponentFactory.GetComponent<IOSFacebook>(IfNotExist.AddNew);
			}
			
		}

	}
}
