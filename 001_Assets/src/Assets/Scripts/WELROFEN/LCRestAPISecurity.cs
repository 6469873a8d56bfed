namespace WELROFEN
{
	using P31RestKit;
	using WELROFEN;
	
	public partial class LCRestAPISecurity
	{
		public LCRestAPISecurity()
		{
		}

	}
}
