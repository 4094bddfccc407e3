namespace VideoOS.Administration.AddIn
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetAccountInformationCompletedEventHandler(object sender, GetAccountInformationCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetEditUrlCompletedEventHandler(object sender, GetEditUrlCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetSiteInformationCompletedEventHandler(object sender, GetSiteInformationCompletedEventArgs e);
}
