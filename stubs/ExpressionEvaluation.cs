// Stand-in for the host's expression evaluator (ExpressionEvaluation.ExpressionEval). The real one
// reads live equipment values into its expressions; this one computes the expression as it stands
// with System.Data.DataTable.Compute.
using System;
using System.ComponentModel;
using System.Data;

namespace ExpressionEvaluation
{
    public class ExpressionEval : INotifyPropertyChanged
    {
        readonly bool isRuntime;
        object result;

        /// <summary>
        /// isRuntime is false in the designer, where nothing is evaluated.
        /// </summary>
        public ExpressionEval(bool isRuntime)
        {
            this.isRuntime = isRuntime;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Expression { get; set; }

        /// <summary>
        /// The value of the last evaluation; null when the expression does not compute.
        /// </summary>
        public object Result
        {
            get { return result; }
            private set
            {
                result = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Result"));
            }
        }

        public void Evaluate()
        {
            if (!isRuntime)
                return;
            try
            {
                object value = new DataTable().Compute(Expression, null);
                Result = value is DBNull ? null : value;
            }
            catch (Exception)
            {
                Result = null;
            }
        }
    }
}
