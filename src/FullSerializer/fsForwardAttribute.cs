using System;

namespace FullSerializer {
    /// <summary>
    /// Names one member that stands in for the whole type when serializing. The name is stored as
    /// given and not checked here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public sealed class fsForwardAttribute : Attribute {
        /// <summary>
        /// Forward to the given member when serializing.
        /// </summary>
        /// <param name="memberName">
        /// The name of the member to forward to.
        /// </param>
        public fsForwardAttribute(string memberName) {
            MemberName = memberName;
        }

        /// <summary>
        /// The name of the member that we are forwarding to.
        /// </summary>
        public string MemberName;
    }
}
