// Stand-in for the DevExpress WinForms controls, built on System.Windows.Forms.
// DevExpress.XtraEditors.DXErrorProvider: validation rules per control, with the failures shown by ErrorProviders.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType
    {
        Default, Warning, Critical
    }

    public abstract class ValidationRule
    {
        public string ErrorText { get; set; }

        public ErrorType ErrorType { get; set; }

        /// <summary>True when value (the control's EditValue, or its Text for other controls) is valid.</summary>
        public virtual bool Validate(Control control, object value)
        {
            return true;
        }
    }

    /// <summary>Keeps one rule per control; Validate runs them all and shows the error text beside failing controls.</summary>
    public class DXValidationProvider : Component, ISupportInitialize
    {
        private readonly Dictionary<Control, ValidationRule> rules = new Dictionary<Control, ValidationRule>();
        private readonly Dictionary<ErrorType, ErrorProvider> providers = new Dictionary<ErrorType, ErrorProvider>();

        public DXValidationProvider(IContainer container)
        {
            container?.Add(this);
        }

        /// <summary>Sets the control's rule, replacing any earlier one; a null rule removes it.</summary>
        public void SetValidationRule(Control control, ValidationRule rule)
        {
            if (rule == null)
                rules.Remove(control);
            else
                rules[control] = rule;
        }

        /// <summary>Runs every rule; true only when all pass.</summary>
        public bool Validate()
        {
            bool valid = true;
            foreach (KeyValuePair<Control, ValidationRule> pair in rules)
            {
                BaseEdit edit = pair.Key as BaseEdit;
                object value = edit != null ? edit.EditValue : pair.Key.Text;
                bool passed = pair.Value.Validate(pair.Key, value);
                foreach (ErrorProvider provider in providers.Values)
                    provider.SetError(pair.Key, string.Empty);
                if (!passed)
                {
                    valid = false;
                    Provider(pair.Value.ErrorType).SetError(pair.Key, pair.Value.ErrorText ?? string.Empty);
                }
            }
            return valid;
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (ErrorProvider provider in providers.Values)
                    provider.Dispose();
                providers.Clear();
            }
            base.Dispose(disposing);
        }

        private ErrorProvider Provider(ErrorType type)
        {
            ErrorProvider provider;
            if (!providers.TryGetValue(type, out provider))
            {
                provider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
                if (type == ErrorType.Warning)
                    provider.Icon = new Icon(SystemIcons.Warning, 16, 16);
                providers[type] = provider;
            }
            return provider;
        }
    }
}
