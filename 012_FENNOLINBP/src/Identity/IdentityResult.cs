/*
 * Holds either a result or a set of errors. Success means a non-null result was passed in, and the
 * errors constructor always marks failure and leaves the result unset.
 */
namespace FENNOLIN.BP.Identity {
    using System.Collections.Generic;

    public sealed class IdentityResult<T> where T : class {
        public IdentityResult(T result) {
            Result = result;
            IsSuccess = Result != null;
        }

        public IdentityResult(IEnumerable<string> errors) {
            Errors = errors;
            IsSuccess = false;
        }

        public T Result { get; private set; }

        public IEnumerable<string> Errors { get; private set; }

        public bool IsSuccess { get; private set; } = true;
    }
}
