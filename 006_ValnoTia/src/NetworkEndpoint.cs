/*
 * Lists endpoint choices; the last two members reuse the first two values, so they compare equal
 * to them.
 */
namespace ValnoTia {
	/// <summary>Server endpoints</summary>
	public enum NetworkEndpoint {
		BrarerexPC,
		DalmetorPC,
		TestSite,
		Server,
		AzureServer,
		DevApiServer,
		LiveServer,
		EndpointConfigurationServer,
		CornePC = BrarerexPC,
		HannesPC = DalmetorPC
	}
}
