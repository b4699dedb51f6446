using Microsoft.VisualStudio.Text.Tagging;

namespace CLI_Helper
{
	/// <summary>
	/// This class is needed as a workaround for a limitation in the language known as 
	/// "Common Language Infrastructure V2 - ECMA-335 - Partition II Section I Paragraph 9.8.1: Variant Casting", 
	/// so referred to in the SamplePackage from Microsoft. We need the workaround so that we can cast
	/// a TFrom to ITagger&lt;T&gt;.
	/// </summary>
    public sealed class CastWorkaround<TFrom, T> where T : ITag
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, so it is reached only
        /// through the static DoCast.
        /// </summary>
        private CastWorkaround()
        {
        }

        /// <summary>
        /// Returns null rather than throwing when obj does not implement ITagger&lt;T&gt;, so
        /// callers must check for null. User-defined conversions are not applied by as.
        /// </summary>
        public static ITagger<T> DoCast ( TFrom obj ) {
            
            // SEE: http://msdn.microsoft.com/en-us/library/ms228359.aspx for the "as"
            // keyword.
            //"Use as to perform certain types of casts between compatible reference types 
            // or nullable types. If the cast cannot be made, as returns null instead of 
            // raising an exception. Note that as can only be used on reference conversions, 
            // nullable conversions, and boxing conversions. User-defined conversions and 
            // dynamic conversions are not supported. Use the regular cast operator instead 
            // in these cases. For details on the differences between the cast operator () 
            // and the as operator, see CLR Casting Operations (C# Programming Guide)."
            return obj as ITagger<T>;
        }
    }
}
