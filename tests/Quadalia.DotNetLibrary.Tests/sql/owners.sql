CREATE ROLE [owners]
GO
