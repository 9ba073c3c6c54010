namespace Ralnevio.Jacar.Entity
{
  using Jacar = Ralnevio.Jacar;
  using Ralnevio.Jacar.Expressions;
  

  /// <summary>
  /// Represents an interface to a condition compiler.
  /// </summary>
  public interface IConditionCompiler
  {  
    /// <summary>
    /// Compile a condition to a query string.
    /// </summary>
    /// <param name="condition">A condition object to compile.</param>
    /// <returns>A query string, null if no data should be returned.</returns>
    string Compile(Ralnevio.Jacar.Expressions.Condition condition);
  }
}
