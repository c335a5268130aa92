/*
 * Shows one purchasable service's name, icon, price, description, stats and action buttons. When
 * no service is set, it shows the shared empty info window of the "windowpaging" group instead.
 * SetInfo is the entry point: it stores the service, builds the recolored stats text and the
 * action list, then refreshes the bindings. GetBindingValue answers those bindings from the stored
 * service. OnClose drops the service, so a later OnOpen shows the empty window until SetInfo is
 * called again.
 */
using UnityEngine;

public class XUiC_ServiceInfoWindow : XUiC_InfoWindow
{
	private InGameService currentService;

	private XUiController moreInfo;

	private XUiController serviceNameLabel;

	private XUiController priceLabel;

	private XUiController descriptionLabel;

	private XUiController serviceIconSprite;

	private XUiC_ItemActionList actionList;

	private XUiC_InfoWindow emptyInfoWindow;

	/// <summary>
	/// Color that SetInfo writes in place of the bracketed color tag in the stats text.
	/// </summary>
	private Color32 valueColor = new Color32(222, 206, 163, 255);

	private string serviceStats = string.Empty;

	public XUiC_ServiceInfoWindow()
	{
	}

	public override void Init()
	{
		base.Init();
		moreInfo = GetChildById("moreInfo");
		serviceNameLabel = GetChildById("serviceName");
		priceLabel = GetChildById("price");
		descriptionLabel = GetChildById("description");
		serviceIconSprite = GetChildById("serviceIcon");
		actionList = (XUiC_ItemActionList)GetChildById("actions");
	}

	public override void Deselect()
	{
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		if (!IsDirty)
		{
			return;
		}
		// IsDirty is cleared only while the window is visible, so a hidden window keeps its dirty
		// flag until it is shown.
		if (base.ViewComponent.IsVisible)
		{
			if (emptyInfoWindow == null)
			{
				emptyInfoWindow = (XUiC_InfoWindow)XUi.Instance.FindWindowGroupByName("windowpaging").GetChildById("wndInfo");
			}
			IsDirty = false;
		}
	}

	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
		switch (binding.FieldName)
		{
		case "serviceName":
			value = ((currentService == null) ? string.Empty : currentService.Name);
			return true;
		case "serviceIcon":
			value = ((currentService == null) ? string.Empty : currentService.Icon);
			return true;
		case "serviceAmount":
			value = ((currentService == null) ? string.Empty : currentService.Price.ToString());
			return true;
		case "reqType":
			value = Localization.Get("xuiTimeToServe");
			return true;
		case "UIColor":
		{
			// Always white, so this binding always reads "255,255,255,255".
			Color32 color = Color.white;
			value = $"{color.r},{color.g},{color.b},{color.a}";
			return true;
		}
		case "description":
			value = ((currentService == null) ? string.Empty : currentService.Description);
			return true;
		case "iconName":
			value = ((currentService == null) ? string.Empty : currentService.Icon);
			return true;
		case "stats":
			value = ((currentService == null) ? string.Empty : serviceStats);
			return true;
		}
		return false;
	}

	public void SetInfo(InGameService _service, XUiController controller)
	{
		currentService = _service;
		// A null service hides nothing here; it only makes the empty info window visible.
		if (currentService == null)
		{
			if (emptyInfoWindow == null)
			{
				emptyInfoWindow = (XUiC_InfoWindow)XUi.Instance.FindWindowGroupByName("windowpaging").GetChildById("wndInfo");
			}
			emptyInfoWindow.ViewComponent.IsVisible = true;
			return;
		}
		base.ViewComponent.IsVisible = true;
		// Without a moreInfo child the window is shown, but the stats, the actions and the
		// bindings keep whatever the previous service left.
		if (!(moreInfo == null))
		{
			string valueColorHex = Utils.ColorToHex(valueColor);
			// Every occurrence of the bracketed tag is swapped for valueColor's hex, so stat
			// values are drawn in that color.
			serviceStats = XUiM_InGameService.GetServiceStats(currentService).Replace("[ad9ca3]", valueColorHex);
			actionList.SetServiceActionList(currentService, controller);
			RefreshBindings();
		}
	}

	public override void OnVisibilityChanged(bool _isVisible)
	{
		base.OnVisibilityChanged(_isVisible);
		if (currentService != null)
		{
			// Passes the visibility change on to the service, but only while one is set.
			currentService.VisibleChangedHandler(_isVisible);
		}
	}

	public override void OnOpen()
	{
		base.OnOpen();
		if (currentService == null)
		{
			if (emptyInfoWindow == null)
			{
				emptyInfoWindow = (XUiC_InfoWindow)XUi.Instance.FindWindowGroupByName("windowpaging").GetChildById("wndInfo");
			}
			emptyInfoWindow.ViewComponent.IsVisible = true;
		}
	}

	public override void OnClose()
	{
		base.OnClose();
		// Clearing the service here is what makes the next OnOpen fall back to the empty window.
		currentService = null;
	}
}
