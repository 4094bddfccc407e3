namespace VideoOS.Common.Definition
{
}
