/*
 * Callable wrappers with no input, a value, or an input and an output.
 */
namespace VideoOS.UI.Common.WPF
{
	public interface IFunctionObject { void Do(); }
	public interface IFunctionObject<T> { void Do(T input); T Do();}
	public interface IFunctionObject<in T1, out T2> { T2 Do(T1 input); }
}
