namespace BaseFrame
{
	/// <summary>
	/// What FlowNavigation opens: the scene or screen name, its layer, the parameters it is shown
	/// with and the callback run once it has hidden. Made with the Builder.
	/// </summary>
	public class FlowNavigationConfiguration
	{
		public string Name { get; private set; }
		public FlowNavigation.UiLayer Layer { get; private set; }
		public Parameters Parameters { get; private set; }
		public ViewController.HideCompleteDelegate HideCallback { get; private set; }

		public class Builder
		{
			readonly FlowNavigationConfiguration _configuration = new FlowNavigationConfiguration();

			public Builder SetName(string name)
			{
				_configuration.Name = name;
				return this;
			}

			public Builder SetLayer(FlowNavigation.UiLayer layer)
			{
				_configuration.Layer = layer;
				return this;
			}

			public Builder SetParameters(Parameters parameters)
			{
				_configuration.Parameters = parameters;
				return this;
			}

			public Builder SetHideCallback(ViewController.HideCompleteDelegate hideCallback)
			{
				_configuration.HideCallback = hideCallback;
				return this;
			}

			public FlowNavigationConfiguration Build()
			{
				return _configuration;
			}
		}
	}
}
