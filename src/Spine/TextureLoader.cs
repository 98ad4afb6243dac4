/*
 * Load receives an atlas page and a path; Unload receives the texture as a plain Object.
 */
using System;

namespace Spine {
  public interface TextureLoader {
    void Load(AtlasPage page, String path);
    void Unload(Object texture);
  }
}
