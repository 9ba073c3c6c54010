namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// FieldExpression is the only kind and the zero default.
    /// </summary>
    public enum ExpressionType
    {
        ///<summary>
        ///Выражение из полей.
        ///</summary> 
        FieldExpression = 0 
    }
}
