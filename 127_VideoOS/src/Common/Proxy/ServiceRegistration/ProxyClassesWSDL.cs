namespace VideoOS.Common.Proxy.ServiceRegistration
{
    /// <summary>
    /// Represents the method that will handle the EnableServiceCompleted event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="System.ComponentModel.AsyncCompletedEventArgs"/> that contains the event data.</param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void EnableServiceCompletedEventHandler(object sender, global::System.ComponentModel.AsyncCompletedEventArgs e);

    /// <summary>
    /// Represents the method that will handle the GetServiceDataCompleted event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="VideoOS.Common.Proxy.ServiceRegistration.GetServiceDataCompletedEventArgs"/> that contains the event data.</param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void GetServiceDataCompletedEventHandler(object sender, GetServiceDataCompletedEventArgs e);

    /// <summary>
    /// Represents the method that will handle the GetServicesCompleted event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="VideoOS.Common.Proxy.ServiceRegistration.GetServicesCompletedEventArgs"/> that contains the event data.</param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void GetServicesCompletedEventHandler(object sender, GetServicesCompletedEventArgs e);

    /// <summary>
    /// Represents the method that will handle the GetServicesIncludingDisabledCompleted event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="VideoOS.Common.Proxy.ServiceRegistration.GetServicesIncludingDisabledCompletedEventArgs"/> that contains the event data.</param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void GetServicesIncludingDisabledCompletedEventHandler(object sender, GetServicesIncludingDisabledCompletedEventArgs e);

    /// <summary>
    /// Represents the method that will handle the RegisterServiceCompleted event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="VideoOS.Common.Proxy.ServiceRegistration.RegisterServiceCompletedEventArgs"/> that contains the event data.</param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void RegisterServiceCompletedEventHandler(object sender, RegisterServiceCompletedEventArgs e);

    /// <summary>
    /// Represents the method that will handle the SetServiceDataCompleted event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="VideoOS.Common.Proxy.ServiceRegistration.SetServiceDataCompletedEventArgs"/> that contains the event data.</param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void SetServiceDataCompletedEventHandler(object sender, SetServiceDataCompletedEventArgs e);
    
    /// <summary>
    /// Represents the method that will handle the UnregisterServiceCompleted event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="System.ComponentModel.AsyncCompletedEventArgs"/> that contains the event data.</param>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    public delegate void UnregisterServiceCompletedEventHandler(object sender, global::System.ComponentModel.AsyncCompletedEventArgs e);

}
