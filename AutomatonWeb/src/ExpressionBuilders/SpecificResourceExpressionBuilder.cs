/*
 * Turns a declarative resource expression in an ASP.NET page into generated code that calls
 * ResourceUtil.GetString at run time. Non-string properties get extra arguments so they receive a
 * converted value.
 */
using System.Web.Compilation;
using System.CodeDom;
using System.Web.UI;

namespace Automaton.Web.ExpressionBuilders
{
    public class SpecificResourceExpressionBuilder : ExpressionBuilder
    {
        /// <summary>
        /// The raw expression text is kept unchanged and reaches GetCodeExpression as parsedData.
        /// </summary>
        public override object ParseExpression(string expression, System.Type propertyType, ExpressionBuilderContext context) 
        {
            return expression;
        }

        public override CodeExpression GetCodeExpression
            (BoundPropertyEntry entry, object parsedData, ExpressionBuilderContext context) {
            string expression = parsedData as string;
            
            // creates the expression in code
            CodeMethodInvokeExpression method = new CodeMethodInvokeExpression();
            method.Method.MethodName = "Automaton.Web.Resources.ResourceUtil.GetString";
            method.Parameters.Add(new CodePrimitiveExpression(expression));

            // For a non-string property the call targets the three-argument GetString overload. It
            // passes the declaring type and property name so that overload can convert the
            // looked-up string to the property's type.
            if ((entry.Type != typeof(string)) && (entry.Type != null)) 
            {
                method.Parameters.Add(new CodeTypeOfExpression(entry.DeclaringType));
                method.Parameters.Add(new CodePrimitiveExpression(entry.PropertyInfo.Name));
            }
            
            return method;
        }

        public override bool SupportsEvaluate 
        {
            get
            {
                return true;
            }
        }
    }
}
