/*
 * A contract for shader-specific blending while textures are baked into an atlas. It matches a
 * shader by name, prepares a source material before tinting, adjusts each pixel, and compares and
 * copies non-texture properties. It also supplies a color when a material has no texture.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
    public interface TextureBlender
    {
        bool DoesShaderNameMatch(string shaderName);
        void OnBeforeTintTexture(Material sourceMat, string shaderTexturePropertyName);
        /// <summary>
        /// Called per pixel with the property being processed; the returned color replaces the
        /// input pixel.
        /// </summary>
        Color OnBlendTexturePixel(string shaderPropertyName, Color pixelColor);
        bool NonTexturePropertiesAreEqual(Material a, Material b);
        void SetNonTexturePropertyValuesOnResultMaterial(Material resultMaterial);
        Color GetColorIfNoTexture(Material m, ShaderTextureProperty texPropertyName);
    }
}
