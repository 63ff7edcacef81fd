/*
 * Walks an OData filter tree and appends SQL-like WHERE text to one shared buffer, which is read
 * back through Sql. A binary operator is written as its left operand, the operator and its right
 * operand inside parentheses. Property accesses become column names, taken from a Description
 * attribute when the property has one. Constants become double-quoted text, and string functions
 * become LIKE patterns. Every Visit returns default(T), so the output lives only in the buffer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Microsoft.OData.UriParser;
using CyviVia.ManagementSuite.Data;

namespace PatchApi.Common
{
    public class IdalVisitor<T> : QueryNodeVisitor<T> where T : class
    {
        /// <summary>
        /// Accumulates across every Visit call and is never cleared, so one instance should
        /// translate one filter.
        /// </summary>
        private readonly StringBuilder _sql = new StringBuilder();
        private readonly List<Object> _parameters = new List<Object>();

        public string Sql
        {
            get { return _sql.ToString(); }
        }

        /// <summary>
        /// Dispatches on node kind; any kind not listed appends nothing.
        /// </summary>
        private void BuildSqlFromSingleValueNode(SingleValueNode n)
        {
            switch (n.Kind)
            {
                case QueryNodeKind.BinaryOperator:
                    BuildSqlFromBinaryNode(n as BinaryOperatorNode);
                    break;
                case QueryNodeKind.Convert:
                    BuildSqlFromConvertNode(n as ConvertNode);
                    break;
                case QueryNodeKind.Constant:
                    BuildSqlFromConstantNode(n as ConstantNode);
                    break;
                case QueryNodeKind.SingleValuePropertyAccess:
                    BuildSqlFromSingleValuePropertyAccessNode(n as SingleValuePropertyAccessNode);
                    break;
            }
        }

        /// <summary>
        /// Dates are formatted by the localized helper from their DateTime part. Any other value is
        /// turned into a string with inner double quotes doubled, so ab"c is written as "ab""c"
        /// with a space on each side.
        /// </summary>
        private void BuildSqlFromConstantNode(ConstantNode n)
        {
            if (n.Value is DateTimeOffset)
            {
                _sql.Append(String.Format(" \"{0}\" ", LanguageHelper.GetLocalizedDateString(((DateTimeOffset)n.Value).DateTime)));
            }
            else
            {
                _sql.Append(String.Format(" \"{0}\" ", Convert.ToString(n.Value).Replace("\"", "\"\"")));
            }
        }

        /// <summary>
        /// Writes only the wrapped source value and drops the conversion itself.
        /// </summary>
        private void BuildSqlFromConvertNode(ConvertNode n)
        {
            BuildSqlFromSingleValueNode(n.Source);
        }

        private void BuildSqlFromSingleValuePropertyAccessNode(SingleValuePropertyAccessNode n)
        {
            _sql.Append(n.Property.Name);
        }

        /// <summary>
        /// Appends only the operator token, because the callers write the operands. Operators not
        /// listed here append nothing.
        /// </summary>
        private void BuildSqlFromBinaryNode(BinaryOperatorNode n)
        {
            switch (n.OperatorKind)
            {
                case BinaryOperatorKind.Equal:
                    _sql.Append(" = ");
                    break;
                case BinaryOperatorKind.And:
                    _sql.Append(" AND ");
                    break;
                case BinaryOperatorKind.Or:
                    _sql.Append(" OR ");
                    break;
                case BinaryOperatorKind.GreaterThan:
                    _sql.Append(" > ");
                    break;
                case BinaryOperatorKind.GreaterThanOrEqual:
                    _sql.Append(" >= ");
                    break;
                case BinaryOperatorKind.LessThan:
                    _sql.Append(" < ");
                    break;
                case BinaryOperatorKind.LessThanOrEqual:
                    _sql.Append(" <= ");
                    break;
                case BinaryOperatorKind.NotEqual:
                    _sql.Append(" <> ");
                    break;
            }
        }

        /// <summary>
        /// Expects the first argument to be a property wrapped in a ConvertNode and the second to
        /// be a constant; any other shape throws InvalidCastException. Single quotes in the
        /// constant are doubled, so endswith(Name,'ab') gives Name LIKE '%ab'. Unknown function
        /// names throw NotSupportedException.
        /// </summary>
        private void BuildSqlFromSingleValueFunctionCallNode(SingleValueFunctionCallNode n)
        {
            switch (n.Name.ToLower())
            {
                case "endswith":
                    var postfixProperty = ((SingleValuePropertyAccessNode)((ConvertNode)n.Parameters.First()).Source).Property.Name;
                    var postfixConstant = ((ConstantNode)n.Parameters.ElementAt(1)).Value;
                    this._sql.Append(postfixProperty).Append(" LIKE '%").Append(Convert.ToString(postfixConstant).Replace("'", "''")).Append("'");
                    break;

                case "startswith":
                    var prefixProperty = ((SingleValuePropertyAccessNode)((ConvertNode)n.Parameters.First()).Source).Property.Name;
                    var prefixConstant = ((ConstantNode)n.Parameters.ElementAt(1)).Value;
                    this._sql.Append(prefixProperty).Append(" LIKE '").Append(Convert.ToString(prefixConstant).Replace("'", "''")).Append("%'");
                    break;

                case "substringof":
                    var infixProperty = ((SingleValuePropertyAccessNode)((ConvertNode)n.Parameters.First()).Source).Property.Name;
                    var infixConstant = ((ConstantNode)n.Parameters.ElementAt(1)).Value;
                    this._sql.Append(infixProperty).Append(" LIKE '%").Append(Convert.ToString(infixConstant).Replace("'", "''")).Append("%'");
                    break;

                default:
                    throw new NotSupportedException(n.Name);
                    
            }
        }

        /// <summary>
        /// Example: Id eq 1 writes "(", then the property, " = ", the quoted constant and ")",
        /// giving (Id =  "1" ).
        /// </summary>
        public override T Visit(BinaryOperatorNode b)
        {
            _sql.Append("(");
            b.Left.Accept(this);
            BuildSqlFromBinaryNode(b);
            b.Right.Accept(this);
            _sql.Append(")");
            return default(T);
        }

        public override T Visit(SingleValueFunctionCallNode n)
        {
            BuildSqlFromSingleValueFunctionCallNode(n);
            return default(T);
        }

        /// <summary>
        /// Takes the column name from the Description attribute on the CLR property when the
        /// declaring type resolves and has one, so Device.MacAddr is written as
        /// "Computer"."Network"."NIC Address". A source of any other kind appends nothing.
        /// </summary>
        public override T Visit(SingleValuePropertyAccessNode n)
        {
            if (n.Source.Kind == QueryNodeKind.BinaryOperator)
                //Check to see if it is a description attribute and use it instead of property name
            {
                _sql.Append(((SingleValuePropertyAccessNode)((BinaryOperatorNode)n.Source).Left).Property.
                                Name);
            } else if (n.Source.Kind == QueryNodeKind.ResourceRangeVariableReference)
            {
               var attr = Type.GetType(n.Property.DeclaringType.ToString()).GetProperty(n.Property.Name).GetCustomAttributes(
                    typeof(DescriptionAttribute), false);
               if (attr.Length > 0)
               {
                   _sql.Append(((DescriptionAttribute)attr[0]).Description);
               }
               else
               {
                   _sql.Append(n.Property.Name);
               }
            }
             return default(T);
        }

        public override T Visit(ConstantNode n)
        {
            BuildSqlFromConstantNode(n);
            return default(T);
        }

        /// <summary>
        /// When the source is a binary node, this writes its left operand, then the operator token
        /// via the single-value dispatch, then its right operand, with no parentheses. Otherwise it
        /// writes only the source value.
        /// </summary>
        public override T Visit(ConvertNode n)
        {
            if (n.Source.Kind == QueryNodeKind.BinaryOperator)
            {
                if (((BinaryOperatorNode)n.Source).Left is SingleValuePropertyAccessNode)
                {
                    _sql.Append(((SingleValuePropertyAccessNode)((BinaryOperatorNode)n.Source).Left).Property.Name);
                }
                else
                {
                    BuildSqlFromSingleValueNode((((BinaryOperatorNode)n.Source).Left));
                }
            }
            BuildSqlFromSingleValueNode(n.Source);
            if (n.Source.Kind == QueryNodeKind.BinaryOperator)
            {
                BuildSqlFromSingleValueNode((((BinaryOperatorNode)n.Source).Right));
            }
           
            return default(T);
        }
    }
}
