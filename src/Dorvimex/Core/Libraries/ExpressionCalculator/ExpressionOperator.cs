namespace Dorvimex.Core.Libraries.ExpressionCalculator
{
    /// <summary>
    /// The definition of CSVOperator. Since the CSVOperator can only be defined in generic way.
    /// This definition class is needed to hold additional info aside from defined generic operators.
    /// </summary>
    public class ExpressionOperatorDefinition<T>
    {
        public string m_name;
        public int m_inParameters;
        public int m_outParameters;
        /// <summary>
        /// Left null by the three-argument constructor.
        /// </summary>
        public CSVOperator<T> m_operator;

        /// <summary>
        /// any constructor to create a ExpressionOperator based on a generic way.
        /// </summary>
        public ExpressionOperatorDefinition(string name, int inParameters, int outParameters) 
        {
            m_name = name;
            m_inParameters = inParameters;
            m_outParameters = outParameters;
        }

        /// <summary>
        /// create a ExpressionOperator with the format we defined in the generic way.
        /// </summary>
        public ExpressionOperatorDefinition(string name, int inParameters, int outParameters, CSVOperator<T> op)
        {
            m_name = name;
            m_inParameters = inParameters;
            m_outParameters = outParameters;
            m_operator = op;
        }
    }
}
