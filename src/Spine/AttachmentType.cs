/*
 * Attachment kinds with implicit values 0 to 3 in the order they are declared.
 */
namespace Spine {
  public enum AttachmentType {
    region, boundingbox, mesh, skinnedmesh
  }
}
