// LoaderController names the Core API proxy types by their proxy namespace alone (CoreAPI.X).
global using CoreAPI = Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
