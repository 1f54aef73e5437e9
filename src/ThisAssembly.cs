[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.6.133.12845")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    /// <summary>
    /// The informational version of the product.
    /// </summary>
    internal const string AssemblyInformationalVersion = "9.0.9+3524815b00";

    /// <summary>
    /// The name of the configuration.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>
    /// The file version of this assembly.
    /// </summary>
    internal const string AssemblyFileVersion = "9.0.9.13604";

    /// <summary>
    /// The version of this assembly.
    /// </summary>
    internal const string AssemblyVersion = "9.0.0.0";

    /// <summary>
    /// The Git commit ID (unique hash) for the origin of this build.
    /// </summary>
    internal const string GitCommitId = "3524815b00df3182ffe87f1f6320b15fbad271e7";

    /// <summary>
    /// The timestamp of the Git commit for the origin of this build.
    /// </summary>
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(638826554860000000L, System.DateTimeKind.Utc);

    /// <summary>
    /// A value indicating whether this build is a release build (false) or pre-release build (true).
    /// </summary>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// A value indicating whether this build is a public build (true) or an internal one (false).
    /// </summary>
    internal const bool IsPublicRelease = false;

    /// <summary>
    /// The name being assembled.
    /// </summary>
    internal const string AssemblyName = "Brarovo.Front.Api.WebServer";

    /// <summary>
    /// The title of the product.
    /// </summary>
    internal const string AssemblyTitle = "Brarovo.Front.Api.WebServer";

    /// <summary>
    /// The name of the default namespace for the assembly.
    /// </summary>
    internal const string RootNamespace = "Brarovo.Front.Api.WebServer";
}
