#region Directives

using System;
using System.Collections.Generic;
using System.Linq;

using At.Soldera.Sms2.Shared.Utils.Extensions;

#endregion

namespace At.Soldera.Sms2.Shared.Utils.Flow
{
    /// <summary>
    /// Describes the result of an operaton.
    /// </summary>
    [Serializable]
    public class ExecResult
    {
        /// <summary>
        /// The error list.
        /// </summary>
        private readonly List<Exception> errors;

        /// <summary>
        /// The warning list.
        /// </summary>
        private readonly List<Exception> warnings;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecResult"/> class.
        /// </summary>
        public ExecResult()
        {
            this.errors = new List<Exception>();
            this.warnings = new List<Exception>();        
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecResult"/> class.
        /// </summary>
        /// <param name="duration">The optional duration of the operation.</param>
        public ExecResult(double duration): this()        
        {
            this.Duration = duration;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecResult"/> class.
        /// </summary>
        /// <param name="ex">The error to add.</param>      
        public ExecResult(Exception ex)
        {
            this.errors = new List<Exception>();
            this.warnings = new List<Exception>();
            if (ex != null)
            {
                this.Errors.Add(ex);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecResult"/> class.
        /// </summary>
        /// <param name="errors">The errors to add.</param>
        public ExecResult(IEnumerable<Exception> errors)
        {
            this.errors = !errors.HasItems() ? new List<Exception>() : errors.Where(i => i != null).ToList();
            this.warnings = new List<Exception>();
        }

        /// <summary>
        /// Gets or sets the duration of the operation.
        /// </summary>
        public double Duration { get; set; }

        /// <summary>
        /// Gets the operation errors.
        /// </summary>
        public IList<Exception> Errors { get { return this.errors; } }

        /// <summary>
        /// Gets the operation warnings.
        /// </summary>
        public IList<Exception> Warnings { get { return this.warnings; } }

        /// <summary>
        /// Gets a value indicating whether the result has errors.
        /// </summary>
        public bool HasErrors
        {
            get { return this.errors != null && this.errors.Any(); }
        }

        /// <summary>
        /// Gets a value indicating whether the result has warnings.
        /// </summary>
        public bool HasWarnings
        {
            get { return this.warnings != null && this.warnings.Any(); }
        }

        /// <summary>
        /// Gets whether the operation completed without errors.
        /// </summary>
        public virtual bool Success
        {
            get { return !this.HasErrors; }
        }

        /// <summary>
        /// Creates a new <see cref="ExecResult{T}"/> instance holding the supplied result value.
        /// </summary>
        public static ExecResult<T> Create<T>(T result)
        {
            return new ExecResult<T>(result);
        }
        
        public override string ToString()
        {
            return this.Duration.ToString("#,##0.0000000");
        }
    }

    /// <summary>
    /// Describes the result of an operaton.
    /// </summary>
    /// <typeparam name="T">The result type.</typeparam>
    [Serializable]
    public class ExecResult<T> : ExecResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExecResult{T}"/> class.
        /// </summary>
        public ExecResult()
        {            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecResult{T}"/> class.
        /// </summary>
        /// <param name="value">The result value.</param>    
        public ExecResult(T value)     
        {
            this.Value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecResult{T}"/> class.
        /// </summary>
        /// <param name="duration">The duration of the operation.</param>
        public ExecResult(double duration) : base(duration)
        {            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecResult{T}"/> class.
        /// </summary>
        /// <param name="value">The result value.</param>
        /// <param name="duration">The duration of the operation.</param>
        public ExecResult(T value, double duration) : base(duration)
        { 
            this.Value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecResult{T}"/> class.
        /// </summary>
        /// <param name="ex">The error to add.</param>      
        public ExecResult(Exception ex) : base(ex)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecResult{T}"/> class.
        /// </summary>
        /// <param name="errors">The errors to add.</param>    
        public ExecResult(IEnumerable<Exception> errors) : base(errors)
        {
        }

        /// <summary>
        /// Gets or sets the operation result.
        /// </summary>
        public T Value { get; set; }
    }
}
