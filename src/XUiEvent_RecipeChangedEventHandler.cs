/// <summary>
/// Recipe change that passes the Recipe and its XUiC_RecipeEntry control.
/// </summary>
public delegate void XUiEvent_RecipeChangedEventHandler(Recipe _recipe, XUiC_RecipeEntry recipeEntry);
