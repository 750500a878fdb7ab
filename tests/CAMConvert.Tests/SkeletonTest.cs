using Xunit;
public class SkeletonTest { [Fact] public void Builds() { Assert.True(true); } }
