<%@ Control Language="C#" Inherits="Welririx.CDR.Use.ReviewAssignmentBlank" %>
<p>Select an assignment group to show its review assignments.</p>
