using System.CodeDom.Compiler;
using System.Xml.Serialization;
using VideoOS.Management.VmoClient;
