namespace Dorvimex.Core.Libraries.ExpressionCalculator
{
    /// <summary>
    /// An operator of the expression calculator: takes its input parameters and returns its output
    /// parameters (their counts are kept by ExpressionOperatorDefinition).
    /// </summary>
    public delegate T[] CSVOperator<T>(T[] inParameters);
}
