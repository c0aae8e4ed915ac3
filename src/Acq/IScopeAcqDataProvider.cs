/*
 * Extends the data provider with untyped get and set of ScopeParam values.
 */
namespace RaltaLia.Acq
{
	internal interface IScopeAcqDataProvider : IAcqDataProvider
	{
		object GetParameter(ScopeParam param);
		object SetParameter(ScopeParam param, object val);
	}
}
