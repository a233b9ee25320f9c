// Some files name the service-reference types by their proxy namespace alone (CoreAPI.X,
// SelmevikBillingApi.X, AccountAPI.X).
global using AccountAPI = Selmevik.Web.Plugin.ServiceReferences.AccountAPI;
global using CoreAPI = Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
global using SelmevikBillingApi = Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;
