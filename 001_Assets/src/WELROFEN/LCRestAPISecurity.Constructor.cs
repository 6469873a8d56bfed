/*
 * Declares a public parameterless constructor for this partial class, with an empty body.
 */
namespace WELROFEN
{
	using WELROFEN;
	
	public partial class LCRestAPISecurity
	{
		public LCRestAPISecurity()
		{
		}

	}
}
