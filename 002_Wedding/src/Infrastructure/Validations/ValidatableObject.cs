/*
 * Holds validation rules for a value of type T and exposes the outcome as bindable properties.
 * Validate runs every rule, keeps the messages of the failing ones in Errors, sets IsValid when
 * none fail, and puts the first message in Hint, raising a change notification for each.
 */
using System.Collections.Generic;
using System.Linq;
using Wedding.ViewModels;

namespace Wedding.Infrastructure.Validations
{
    public class ValidatableObject<T> : ExtendedBindableObject, IValidity
    {
        private readonly List<IValidationRule<T>> _validations;
        private List<string> _errors;
        private bool _isValid;
        private string _hint;

        public List<IValidationRule<T>> Validations => _validations;

        public string Hint
        {
            get => _hint;
            set
            {
                _hint = value;
                RaisePropertyChanged(() => Hint);
            }
        }
        public List<string> Errors
        {
            get => _errors;
            set
            {
                _errors = value;
                RaisePropertyChanged(() => Errors);
            }
        }
        public bool IsValid
        {
            get => _isValid;
            set
            {
                _isValid = value;
                RaisePropertyChanged(() => IsValid);
            }
        }

        public ValidatableObject()
        {
            _isValid = true;
            _errors = new List<string>();
            _validations = new List<IValidationRule<T>>();
        }

        public bool Validate(T value)
        {
            // This empties the previous list in place before a new one replaces it, so any holder
            // of the old list sees it emptied too.
            Errors.Clear();

            var wrongRules = _validations.Where(v => !v.Check(value)).ToArray();

            var messages = wrongRules.Select(v => v.ValidationMessage).ToArray();
            Errors = messages.ToList();
            IsValid = !Errors.Any();
            // When every rule passes this is null, which clears the hint.
            Hint = messages.FirstOrDefault();
            return IsValid;
        }
    }
}
