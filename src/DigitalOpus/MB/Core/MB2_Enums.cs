/*
 * Settings for mesh and texture baking: how lightmap UVs are handled, how much is logged, where
 * baked output goes, which atlas packer runs, how deep validation goes, which source objects may
 * be combined, and the renderer type. A callback type for progress reports is declared here too.
 */
namespace DigitalOpus.MB.Core
{
    public enum MB2_LightmapOptions
    {
        preserve_current_lightmapping = 0,
        ignore_UV2 = 1,
        copy_UV2_unchanged = 2,
        generate_new_UV2_layout = 3,
        copy_UV2_unchanged_to_separate_rects = 4,
    }

    /// <summary>
    /// Values rise with verbosity, from none at 0 to trace at 5.
    /// </summary>
    public enum MB2_LogLevel
    {
        none = 0,
        error = 1,
        warn = 2,
        info = 3,
        debug = 4,
        trace = 5,
    }

    public enum MB2_OutputOptions
    {
        /// <summary>
        /// These names overlap with MB_OutputOptions but the numbers differ: bakeIntoPrefab is 2
        /// here and 0 there. Casting one enum to the other by number would pick the wrong option.
        /// </summary>
        bakeIntoSceneObject = 0,
        bakeMeshAssetsInPlace = 1,
        bakeIntoPrefab = 2,
    }

    public enum MB2_PackingAlgorithmEnum
    {
        UnitysPackTextures = 0,
        MeshBakerTexturePacker = 1,
        MeshBakerTexturePacker_Fast = 2,
    }

    public enum MB2_ValidationLevel
    {
        none = 0,
        quick = 1,
        robust = 2,
    }

    public enum MB_ObjsToCombineTypes
    {
        prefabOnly = 0,
        sceneObjOnly = 1,
        dontCare = 2,
    }

    public enum MB_OutputOptions
    {
        bakeIntoPrefab = 0,
        bakeMeshsInPlace = 1,
        bakeTextureAtlasesOnly = 2,
        bakeIntoSceneObject = 3,
    }

    public enum MB_RenderType
    {
        meshRenderer = 0,
        skinnedMeshRenderer = 1,
    }

    /// <summary>
    /// Takes a status message and a progress value for one step of a long operation.
    /// </summary>
    public delegate void ProgressUpdateDelegate(string msg, float progress);
}
