// Scripts shared by every page of the theme.
var selmevik = selmevik || {};
