/// <summary>
/// Declares a delegate taking one string, skuId, and returning nothing.
/// </summary>
public delegate void OnPurcasePackageSuccess(string skuId);
